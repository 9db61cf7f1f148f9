/// <summary>  
/// 角色跑动状态
/// </summary>  
namespace FSM
{
    /// <summary>
    /// Running state: on entry it picks the animator's BaseEvent value from the scene type and the
    /// player's weapon.
    /// </summary>
    class RoleStateRun : State
    {
        public RoleStateRun(int evtId)
            : base(evtId)
        {
        }

        /// <summary>
        /// The index comes from EventId when actionId is -1 and from actionId otherwise.
        /// </summary>
        public override void Enter(EntityBase entity, int actionId = -1)
        {
            if (entity == null || entity.wrapAni == null)
                return;

            int index;    
            if (actionId == -1)   
            {           
                index = (int)EventId;
            }
            else    
            {
                index = actionId;
            }

            // needToPlus can only become true for an EntityPlayer with an even CurrentWeaponType
            // whose index is in the list.
            bool needToPlus = false;
            EntityPlayer player = entity as EntityPlayer;
            if (player != null)
            {
                if (player.CurrentWeaponType % 2 == 0)
                {
                    if (ACT_ID_MIGHT_NEED_TO_PLUS_1000.IndexOf(index) >= 0)
                    {
                        needToPlus = true;
                    }
                }
            }

            // City scenes use 2 or 1002 and other scenes use 3 or 1003. For example, a player with
            // weapon type 2 whose index is listed gets 1002 in a city.
            if (DataEntry.sceneModel.IsCitySceneByType(DataEntry.roleModel.SceneType))
            {
                if (needToPlus)
                    entity.wrapAni.SetInteger("BaseEvent", 1002);
                else
                    entity.wrapAni.SetInteger("BaseEvent", 2);
            }
            else
            {
                if (needToPlus)
                    entity.wrapAni.SetInteger("BaseEvent", 1003);
                else
                    entity.wrapAni.SetInteger("BaseEvent", 3);
            }
        }

        public override void Execute(EntityBase entity, float dt)
        {
            EntityPlayer player = entity as EntityPlayer;
			player.MoveNormal(dt);
        }
    }
}
