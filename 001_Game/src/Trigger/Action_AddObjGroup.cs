/*
 * Spawns a configured object group. When m_postype is 1, the group is added without an event
 * position (Vector3.zero when queued); other values use the event's "pos". An m_addtime of exactly
 * 0 adds the group at once; any other value hands group and time to PushToBeSpawnGroup.
 */
using UnityEngine;

namespace Trigger
{
	/// <summary>添加分组</summary>
	public class Action_AddObjGroup : TriggerNode
	{
		public int m_group = 0;
		public int m_postype = 0;
		public float m_addtime;

		public override void Init(params object[] list)
		{
			m_group = (int)list[0];
			m_postype = (int)list[1];
			m_addtime = (float)list[2];
		}

		public override bool Run(TriggerEventContext context)
		{
			if (m_postype == 1)
			{
				if (m_addtime == 0)
				{
					context.scene.AddObjByGroup(m_group);
				}
				else
				{
					context.scene.PushToBeSpawnGroup(m_group, m_addtime, Vector3.zero);
				}
			}
			else
			{
				if (m_addtime == 0)
				{
					context.scene.AddObjByGroup(m_group, (Vector3) context.GetParam("pos"));
				}
				else
				{
					context.scene.PushToBeSpawnGroup(m_group, m_addtime, (Vector3) context.GetParam("pos"));
				}
			}
			return true;
		}
	}
}
