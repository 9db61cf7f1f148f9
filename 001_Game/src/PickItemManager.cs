/*
 * Manages dropped items from the server's drop message to pickup. A drop message loads one model
 * per dropped entry and places it on a ring of slots around the drop point. Each tick the item
 * flies to its slot, then spins and bobs once it lands. It is picked up when the main role comes
 * within 1 unit: a pick request goes to the server and the item is destroyed. Per-item state lives
 * in dictionaries keyed by the item GameObject, and the object's name carries tag, item id, count
 * and ring distance separated by '#'. Init must run before ticking; Destruct clears everything and
 * removes the listeners.
 */
using UnityEngine;
using Engine;
using System.Collections.Generic;

public class PickItemManager : Singleton<PickItemManager> , ITick{
    /// <summary>
    /// Scratch URL shared by getPrefabUrl and the drop loop; each model load reads it right after
    /// it is set.
    /// </summary>
    private string m_PathUrl;
    /// <summary>
    /// Most recent parsed drop message; OnSceneItemPick looks pick tags up in this model.
    /// </summary>
    private DropModel dropModel;
    /// <summary>
    /// Ring state for slot placement: isLen tells CalcuVector3 to grow len by 1, and len is the
    /// current ring's offset size, reset for every drop message.
    /// </summary>
    private bool isLen = false;
    private float len = 0.0f;
    /// <summary>
    /// Item to its flight target; the entry is removed when the item lands.
    /// </summary>
    private Dictionary<GameObject, Vector3> flyDict;
    /// <summary>
    /// Item to its landing position, whose y is the low end of the bob.
    /// </summary>
    private Dictionary<GameObject, Vector3> posDict;
    /// <summary>
    /// Item to bob direction: true while rising, false while falling.
    /// </summary>
    private Dictionary<GameObject,bool> boolDict;
    /// <summary>
    /// Item to its drop effect, which is destroyed together with the item.
    /// </summary>
    private Dictionary<GameObject,GameObject> m_DropItemEffectDict;
    private List<Vector3> m_playPickPosList;  //采集后播放的掉落物效果
    private readonly int GOLD_PREFABID = 8050;
    private readonly int BIND_GOLD_PREFABID = 8051;
    /// <summary>
    /// Flight speed in units per second along the item's facing.
    /// </summary>
    private int speed = 10;
    private int circle = 0;
    private List<GameObject> pickList;
    private List<GameObject> rotaList;
	private List<FlyDropItem> flyList;
    private Vector3 tpos;
    private float dis;
    private bool m_isCanPlayPickEffect = false;
    /// <summary>
    /// Starting at 0.2 makes the first effect window close on the tick after it opens; later
    /// windows run about 0.2 seconds counted from 0.
    /// </summary>
    private float m_EffectTotalTime = 0.2f;

    /// <summary>
    /// Must run before the first OnTick, because it creates every collection; it also registers the
    /// drop and pick listeners and then joins the tick loop.
    /// </summary>
    public void Init() {
        posDict = new Dictionary<GameObject, Vector3>();
        flyDict = new Dictionary<GameObject, Vector3>();
        boolDict = new Dictionary<GameObject, bool>();
        m_playPickPosList = new List<Vector3>();
        m_DropItemEffectDict = new Dictionary<GameObject, GameObject>();
        pickList = new List<GameObject>();
        rotaList = new List<GameObject>();
		flyList = new List<FlyDropItem>();
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Scene_Item_drop, OnSceneItemDrop);
        ProtocolMediator.GetInstance().AddCmdListener(ProtoMap.ID_S2C_Scene_Item_pick, OnSceneItemPick);
        TickManager.instance.AddTick(this);
    }

    public void OnTick(float dt) {
        // pickList is null after Destruct, so later ticks do nothing.
        if (pickList == null)
        {
            return;
        }
        // The pickup check runs first, so an item reached this tick is destroyed before it is
        // moved or spun.
        CheckDis(EntityMainRole.Instance.position);
        if (flyDict.Count > 0)
        {
            DropItemFlyEffect();
        }
        RotationGameObject();
        OnCheckEffectTime(dt);
    }

    /// <summary>
    /// 拾取物品后的播放特效
    /// </summary>
    /// <param name="dt"></param>
    private void OnCheckEffectTime(float dt) {
        // While the window is open, one queued position plays per tick, with the pickup sound.
        // Example: from 0.2, the first tick adds dt and plays. The next tick sees more than 0.2,
        // resets the timer to 0 and closes the window, but still adds dt and plays any position
        // left in the queue.
        if (m_isCanPlayPickEffect) {
            if (m_EffectTotalTime > 0.2f) {
                m_EffectTotalTime = 0f;
                m_isCanPlayPickEffect = false;
            }
            m_EffectTotalTime += dt;
            if (m_playPickPosList.Count > 0) {
                this.PlayPickEffect(m_playPickPosList[0]);
                m_playPickPosList.RemoveAt(0);
                Engine.SoundManager.Instance.PlaySound("pickup", 1, GameTools.mainCamera.gameObject);
            }
        }
    }

    /// <summary>
    /// 播放拾取物品后的特效
    /// </summary>
    /// <param name="tPos"></param>
    private void PlayPickEffect(Vector3 tPos)
    {
        // Loads effect "4001" from the model cache and, once it has loaded, places it at the pick
        // point under the scene's drop parent.
        string effectUrl = URLConst.GetEffect("4001");
        IzModelCache.ON_MODEL_LOADED _cb = delegate(GameObject kGO, object data)
        {
            kGO.transform.SetParentExt(SceneController.Instance.CurrentScene.DropTrans, false);
            kGO.transform.position = tPos;
            kGO.SetActiveExt(true);
        };
        IzModelCache.ms_kSig.GetModel(effectUrl, _cb);
    }

    //掉落物飞行
    private void DorpItemFlyEffect2() {
        foreach (KeyValuePair<GameObject, Vector3> pair in flyDict) {
            GameObject key = pair.Key;
            if (key != null) {
                key.SetActiveExt(true);
                FlyDropItem item = getFlyDropItem(key);
                if (getFlyDropItem(key) == null) {
                    item = new FlyDropItem();
                    item.key = key;
                    item.startVec = key.transform.position;
                    item.flyVec = item.targetVec - item.startVec;
                    item.totalDistance = Vector3.Distance(item.targetVec, item.startVec);
                    item.flyHeight = 5f;
                    flyList.Add(item);
                }
                item.targetVec = pair.Value;

                Vector3 retVec = new Vector3();
                Vector3 startVec = item.startVec;
                Vector3 targetVec = item.targetVec;
                Vector3 flyVec = item.flyVec;
                float flyHeight = item.flyHeight;
                float totalDistance = item.totalDistance;
                float traversedDistance = Vector3.Distance(item.key.transform.position, targetVec);
                //已行驶距离大于总距离的一半
                bool isHalfDis = false;
                if (traversedDistance <= totalDistance / 2f) {
                    isHalfDis = true;
                }

                if (traversedDistance < 1 || key.transform.position.y<=pair.Value.y) {
                    key.transform.position = targetVec;
                    flyDict.Remove(item.key);
                    flyList.Remove(item);
                    rotaList.Add(item.key);
                    return;
                }
                Vector3 xVec = flyVec.x * Time.deltaTime * Vector3.right;
                Vector3 yVec;
                if (isHalfDis) {
                    yVec = item.flyHeight * Time.deltaTime * Vector3.down;
                } else {
                    yVec = item.flyHeight * Time.deltaTime * Vector3.up;
                }
                Vector3 zVec = flyVec.z * Time.deltaTime * Vector3.forward;
                retVec += startVec + xVec + yVec + zVec;
                key.transform.position = retVec;
            }
        }
    }

    /// <summary>
    /// Linear search of flyList for the entry whose key is this object; returns null when there is
    /// none.
    /// </summary>
    private FlyDropItem getFlyDropItem(GameObject curObj)
    {
        for (int i = 0; i < flyList.Count; i++)
        {
            FlyDropItem item = flyList[i];
            if (item.key.Equals(curObj))
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Moves each flying item toward its target. Example: with ring distance len 1.4 and 0.7 units
    /// left, the item faces the target and is tilted by -min(1, 0.7/1.4)*45 = -22.5 degrees about
    /// x, so the tilt eases off as it nears.
    /// </summary>
    void DropItemFlyEffect()
    {
        foreach (KeyValuePair<GameObject, Vector3> pair in flyDict){
            GameObject key = pair.Key;
			if (key == null)
				continue;
            key.SetActiveExt(true);
            Vector3 curPos = key.transform.position;
            Vector3 targetPos = pair.Value;
            // The fourth '#' field of the name is the ring distance written in OnSceneItemDrop.
            string[] strDrop = key.name.Split('#');
            float len = float.Parse(strDrop[3], System.Globalization.CultureInfo.InvariantCulture);
            float dis = Vector3.Distance(curPos, targetPos);
            if (dis != 0) {
                key.transform.LookAt(targetPos);
                float jiaodu = Mathf.Min(1, dis / len) * 45f;
                key.transform.rotation = key.transform.rotation * Quaternion.Euler(Mathf.Clamp(-jiaodu, -45f, 45f), 0, 0);
            }

            // Under 0.5 units the item counts as landed: it is laid at -90 degrees x and moved to
            // the bob loop. The method returns at once because the dictionary was just changed
            // while being enumerated; the other flying items continue next tick.
            if (dis <0.5f){
                key.transform.rotation = Quaternion.Euler(-90, 0, 0);
                flyDict.Remove(key);
                rotaList.Add(key);
                return;
            }
            // The step is capped at the remaining distance; at speed 10 and dt 0.02 it is 0.2
            // units.
            key.transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, dis));
        }
    }

    //物品旋转(上下浮动)
    void RotationGameObject()
    {
        // Each landed item spins 2 degrees per tick about local z. It moves 0.005 per tick between
        // its landing y and 0.5 above it, so each leg takes 100 ticks.
        for (int i = 0; i < rotaList.Count;i++ )
        {
            GameObject curObj = rotaList[i];
            if (curObj != null){
                curObj.transform.Rotate(0,0,2);
                Vector3 curPos = curObj.transform.position;
                float minY = UtilsExtends.GetValue(posDict, curObj).y;
                // An item lands exactly at its target y, so the first pass finds it at the low end
                // and sets it rising.
                if (curPos.y <= minY) {
                    ChangeDropObjState(curObj,true);
                }else if(curPos.y >=minY+0.5f){
                    ChangeDropObjState(curObj, false);
                }

                if (UtilsExtends.GetValue(boolDict, curObj))
                {
                    curPos.y = curPos.y + 0.005f;
                }
                else
                {
                    curPos.y = curPos.y - 0.005f;
                }
                curObj.transform.position = new Vector3(curPos.x,curPos.y,curPos.z);
            } 
        }
    }

    /// <summary>
    /// 设置物品上下浮动的状态
    /// </summary>
    /// <param name="curObj"></param>
    /// <param name="state"></param>
    private void ChangeDropObjState(GameObject curObj, bool state) {
        if (!boolDict.ContainsKey(curObj)) {
            boolDict.Add(curObj, state);
        } else {
            boolDict[curObj] = state;
        }
    }

    //检测距离
    void CheckDis(Vector3 sPos)
    {
		// Pickup range is 1 unit from the main role. Each item in range has its tag sent to the
		// server and is removed locally at once, without waiting for the reply.
		for (int i = 0; i < pickList.Count; ++i)
		{
			GameObject tObj = pickList[i];
            tpos = tObj.transform.position;
            dis = Vector3.Distance(sPos, tpos);
            if (dis <= 1)
            {
                // Name fields 0 to 2 are tag, item proto id and count; only the tag is sent.
                string[] arr = tObj.name.Split('#');
                int objTag = int.Parse(arr[0]);
                int pickItemId = int.Parse(arr[1]);
                int itemCount = int.Parse(arr[2]);
                // Only a pick made while no window is open queues an effect; items picked during
                // an open window get no effect of their own.
                if (!m_isCanPlayPickEffect) {
                    m_isCanPlayPickEffect = true;
                    m_playPickPosList.Add(new Vector3(tpos.x, tpos.y, tpos.z));
                }
                ProtoRequest.ReqSceneItemPick(objTag);

                UGUIHUDManager.GetInstance().RemoveHud(tObj);
                DelDropObj(tObj);
            }
        }
    }

    private void OnSceneItemDrop(ProtoBase param) {
        // Resetting len makes every drop message start its rings again at the drop point.
        len = 0;
        dropModel = DataEntry.dropModel.ParsModel(param as Proto_S2C_Scene_Item_drop);
        Vector3 vec = new Vector3(dropModel.PosX, dropModel.PosY, dropModel.PosZ);
        Dictionary<int, DropVo> curDict = dropModel.listDict;
        
        int index = 0;

        foreach (KeyValuePair<int, DropVo> pair in curDict)
        {
            DropVo vo = pair.Value;
            // Runs when the model loads. index and vec are shared by all callbacks from this
            // message, so slots are handed out in load order.
            IzModelCache.ON_MODEL_LOADED _cb = delegate(GameObject kGO, object data)
            {
                kGO.transform.SetParentExt(SceneController.Instance.CurrentScene.DropTrans, false);

                // Every eighth loaded item starts a new ring. Example: the first item sees index 0
                // and opens ring 1 at 45 degrees, items 2 to 8 fill 90 to 360 degrees, and the
                // ninth sees index 8 and opens ring 2.
                if (index % 8==0)
                {
                    isLen = true;
                    circle++;
                }
                index++;
                kGO.transform.position = vec;

                Vector3 relativePos = CalcuVector3(kGO.transform,index, vec, circle, isLen);
                float distance = Vector3.Distance(vec, relativePos); 

                // Encodes tag, proto id, count and ring distance in the name; CheckDis and
                // DropItemFlyEffect parse them back.
                kGO.name = vo.ObjTag + "#" + vo.ItemProtoId + "#" + vo.ItemCount + "#" + distance;
                // The model starts at the drop point and is registered for flying, bobbing and
                // pickup at the same time, so it can be picked up mid-flight.
                flyDict.Add(kGO, relativePos);
                posDict.Add(kGO, new Vector3(relativePos.x, relativePos.y, relativePos.z));
                float minY = relativePos.y;
                pickList.Add(kGO);
                kGO.SetActiveExt(false);
                // Clearing isLen keeps len unchanged for the rest of this ring.
                this.isLen = false;
                UGUIHUDManager.GetInstance().AddItemHud(kGO, vo.ItemProtoId);
                kGO.SetActiveExt(true);

                DropItemObjEffect(kGO, relativePos);
            };
            m_PathUrl = getPrefabUrl(vo);
            IzModelCache.ms_kSig.GetModel(m_PathUrl, _cb);
        }
    }

    /// <summary>
    /// 物品掉落闪烁特效
    /// </summary>
    private void DropItemObjEffect(GameObject keyObj,Vector3 tagetPos) {
        string effectUrl = URLConst.GetEffect("4000");
        IzModelCache.ON_MODEL_LOADED _cb = delegate(GameObject kGO, object data)
        {
            kGO.transform.SetParentExt(SceneController.Instance.CurrentScene.DropTrans, false);
            kGO.transform.position = tagetPos;
            if (pickList == null || !pickList.Contains(keyObj))
            {
                GameObjectExt.Destroy(kGO);
                return;
            }
            m_DropItemEffectDict.Add(keyObj, kGO);
            kGO.SetActiveExt(true);
        };
        IzModelCache.ms_kSig.GetModel(effectUrl, _cb);
    }

    /// <summary>
    /// Ids above 100 use the item table's drop prefab, id 3 uses GOLD_PREFABID and id 2 uses
    /// BIND_GOLD_PREFABID. For other ids up to 100 the field is left as it was, and its earlier
    /// value is returned.
    /// </summary>
    private string getPrefabUrl(DropVo vo)
    {
        if (vo.ItemProtoId > 100)
        {
            m_PathUrl = URLConst.GetModel(DataEntry.itemModel.GetItemVo(vo.ItemProtoId).dropPrefabId);
        }else{
            if (3 == vo.ItemProtoId)
            {
                m_PathUrl = URLConst.GetModel(GOLD_PREFABID.ToString());
            }
            else if (2 == vo.ItemProtoId)
            {
                m_PathUrl = URLConst.GetModel(BIND_GOLD_PREFABID.ToString());
            }
        }
        return m_PathUrl;
    }

	/// <summary>
	/// Slot angle is index*45 degrees around y, combined with the model's rotation. Example: for
	/// the first item with an unrotated model, len 1 and 45 degrees turn (1,1,1) into (1.414,1,0).
	/// With y flattened to the centre, the slot lies 1.414 units along x.
	/// </summary>
	private Vector3 CalcuVector3(Transform transform,int index, Vector3 center, int circle,bool isLen = false)
	{
        float rotety = index * 45f;
        if (isLen){
            len += 1;
        }
        Quaternion rotation = Quaternion.Euler(0, rotety, 0) * transform.rotation;
        Vector3 relativePos = rotation * new Vector3(len, len, len);
        Vector3 vec = center + relativePos;

        Vector3 retVec = new Vector3(vec.x, center.y, vec.z);
        NavMeshPath path = new NavMeshPath();
        // If the position is rejected, the next 45-degree slot is tried; when isLen is true, or the
        // retried index reaches a multiple of 8, that retry also grows len by 1.
        bool bRes = UtilsExtends.IsPosAvailable(retVec, out retVec);

        if (bRes)
        {
            return retVec;
        }
        else
        {
           return CalcuVector3(transform, index + 1, center, circle, isLen || (index + 1) % 8 == 0);
        }
    }

    /// <summary>
    /// Looks the tag up in the latest drop model. An item tip appears only when the current role
    /// picked up an item with id above 100; picks by other roles are only logged.
    /// </summary>
    void OnSceneItemPick(ProtoBase param)
    {
        Proto_S2C_Scene_Item_pick protoVo = param as Proto_S2C_Scene_Item_pick;
        DropVo vo = dropModel.GetDropVoByTag(protoVo.objTag);
        if (vo != null)
        {
            if (vo.RoleID.Equals(DataEntry.roleModel.RoleId))
            {
                if (vo.ItemProtoId > 100) {
                    QuickTips.ShowItemTips(vo.ItemProtoId, vo.ItemCount);
                }
            }else{
                Logger.Log("聊天框发送拾取物品消息");
            }
        }
    }

    /// <summary>
    /// Removes an item from every tracker and destroys its drop effect; the item itself is
    /// destroyed only while it is still in pickList.
    /// </summary>
    public void DelDropObj(GameObject obj) {
        if (m_DropItemEffectDict.ContainsKey(obj)) {
            GameObject effectKeyObj = UtilsExtends.GetValue(m_DropItemEffectDict, obj);
            GameObjectExt.Destroy(effectKeyObj);
            m_DropItemEffectDict.Remove(obj);
        }
        if (rotaList.Contains(obj))
        {
            rotaList.Remove(obj);
        }
        if (boolDict.ContainsKey(obj))
        {
            boolDict.Remove(obj);
        }
        if (posDict.ContainsKey(obj))
        {
            posDict.Remove(obj);
        }
        if (flyDict.ContainsKey(obj))
        {
            flyDict.Remove(obj);
        }

        if (pickList.Contains(obj)){
            pickList.Remove(obj);
			GameObjectExt.Destroy(obj);
			obj = null;
		}
    }

    /// <summary>
    /// Also clears the drop model's data. Afterwards the collections are null, so Init must run
    /// again before ticks resume.
    /// </summary>
    public void Destruct() {
        DataEntry.dropModel.Destruct();
        TickManager.instance.RemoveTick(this);
        if (null != pickList)
            pickList.Clear();
        if (null != flyDict)
            flyDict.Clear();
        if (null != rotaList)
            rotaList.Clear();
        if (null != boolDict)
            boolDict.Clear();
        if (null != posDict)
            posDict.Clear();
        if (null != m_playPickPosList)
            m_playPickPosList.Clear();
        if (null != m_DropItemEffectDict)
            m_DropItemEffectDict.Clear();

        m_isCanPlayPickEffect = false;
        m_playPickPosList = null;
        posDict = null;
        pickList = null;
        m_DropItemEffectDict = null;
        flyDict = null;
        rotaList = null;
        boolDict = null;
        ProtocolMediator.GetInstance().RemoveCmdListener(ProtoMap.ID_S2C_Scene_Item_drop);
        ProtocolMediator.GetInstance().RemoveCmdListener(ProtoMap.ID_S2C_Scene_Item_pick);
    }
}

/// <summary>
/// Per-item data for the arc flight: start, target, offset between them, peak height and total
/// distance.
/// </summary>
class FlyDropItem
{
    public GameObject key;
    public Vector3 startVec;
    public Vector3 targetVec;
    public Vector3 flyVec;
    public float flyHeight;
    public float totalDistance;
}
