/*
 * Decides whether a collider entering this trigger volume should fire the area mechanism and, if
 * so, raises a MechanismTouched event on the area's scene. The name of this object and the name of
 * the entering object are both split on '#'. Field 4 of each name is an entity index looked up in
 * EntityManager, and field 3 of the entering object's name is its entity type. The area entity's
 * TriggerType selects the rule. It can match by entity type, by camp relative to the main role, or
 * by checking the toucher's Index or Group against the area's configured target list.
 */
using UnityEngine;

public class AreaTrigger : MonoBehaviour
{
    /// <summary>
    /// Minimum field count for this object's encoded name; a name that splits into this many fields
    /// or fewer is rejected.
    /// </summary>
    const int len = 1;
    void OnTriggerEnter(Collider other)
    {
        string[] triggers = GetTriggers();
        int waitCamp = int.Parse(triggers[3]);
        // Field 4 of this object's name is the entity index of the EntityAreaTrigger that owns
        // this volume.
        int index = int.Parse(triggers[4]);

        // A name with no '#' splits into a single field, and 1 <= len, so it logs an error and
        // fires nothing.
        if (triggers.Length <= len)
        {
            UnityEngine.Debug.LogError("获取主角组装主角信息报错");
            return;
        }
        string[] triggereds = GetTriggereds(other.gameObject);
        // The entering object must encode at least five '#' fields because fields 3 and 4 are
        // read; other colliders are ignored without a log.
        if (triggereds.Length < 5)
            return;

        int triggeredType = int.Parse(triggereds[3]);
        int targetIndex = int.Parse(triggereds[4]);
        bool isTrigger = false;
        // The area must resolve to an EntityAreaTrigger (the as cast yields null otherwise) and
        // the toucher must exist, or nothing fires.
        EntityAreaTrigger areaTriggerObj = EntityManager.Instance.GetEntity(index) as EntityAreaTrigger;
        EntityBase targetObj = EntityManager.Instance.GetEntity(targetIndex);

        if (areaTriggerObj == null || targetObj == null)
            return;

        switch (areaTriggerObj.TriggerType)
        {
            case 1://玩家进入触发
                if (triggeredType.Equals((int)EntityType.MainRole))//攻击者是玩家
                {
                    isTrigger = true;
                }
                break;
            case 2://副本进入触发
                if (triggeredType.Equals((int)EntityType.MainRole) || triggeredType.Equals((int)EntityType.FakeRole))//主角和主角分身NPC
                {
                    isTrigger = true;
                }
                break;
            case 3://进入非本边成员触发
                // Camp is compared with the main role, not with the area, so any entity whose camp
                // differs from the player's fires the area.
                if (EntityMainRole.Instance.camp != targetObj.camp)
                    isTrigger = true;
                break;
            case 4://进入怪物触发
                if (triggeredType.Equals((int)EntityType.Monster))
                {
                    isTrigger = true;
                }
                break;
            case 5://根据实体index触发
                // Types 5 and 6 read the same target list; type 5 treats its entries as entity
                // indices, type 6 as group ids.
                string[] index1 = areaTriggerObj.areaTriggerVo.GetTargets();
                if (isContains(index1, targetObj.Index))
                {
                    isTrigger = true;
                }
                break;
            case 6://根据实体groupid触发
                string[] group2 = areaTriggerObj.areaTriggerVo.GetTargets();
                if (isContains(group2, targetObj.Group))
                {
                    isTrigger = true;
                }
                break;
            default:
                break;
        }
        if(!isTrigger)
            return;
        ToSendTrigger(areaTriggerObj, other.gameObject,targetObj);
    }
    private void ToSendTrigger(EntityBase areaTriggerObj, GameObject targetGameObj, EntityBase toucher)
    {
        // The context carries the area's index as mechanismId, its position and the touching
        // entity; targetGameObj is not put into it.
        Trigger.TriggerEventContext eventContext = new Trigger.TriggerEventContext();
        eventContext.SetParam("mechanismId", areaTriggerObj.Index);
        eventContext.SetParam("pos", areaTriggerObj.position);
        eventContext.SetParam("trigger", toucher);
        areaTriggerObj.Scene.HandleEvent(Trigger.TriggerEvent.MechanismTouched, eventContext);
    }

    /// <summary>
    /// Linear scan that parses each entry as an int and returns true at the first match, false for
    /// an empty list; a non-numeric entry makes int.Parse throw.
    /// </summary>
    public bool isContains(string[] list, int value)
    {
        for (int i = 0; i < list.Length; i++)
        {
            if (value == int.Parse(list[i]))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 离开区域
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerExit(Collider other)
    {
        GameObject targetObj = other.gameObject;
    }
    /// <summary>
    /// 获取攻击者GameObject组装信息数组
    /// </summary>
    string[] GetTriggers()
    {
        GameObject currentObj = this.gameObject;
        // This object's name encodes its data in '#'-separated fields, read by index in
        // OnTriggerEnter.
        string[] triggers = currentObj.name.Split(new char[] { '#' });
        return triggers;
    }
    /// <summary>
    /// 获取被攻击者GameObject组装信息数组
    /// </summary>
    public string[] GetTriggereds(GameObject targetObj)
    {
        string[] triggereds = targetObj.name.Split(new char[] { '#' });
        return triggereds;
    }

    public int GetTriggerType()
    {
        return 0;
    }
}
