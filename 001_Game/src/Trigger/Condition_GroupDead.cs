/*
 * Fires when a group-dead event names group m_group, at most m_numberLimit times. When m_life is
 * not 0, it fires only until m_life seconds after Init. Once the limit is spent or the lifetime
 * has passed, the next Run marks the node for removal, so a trigger with limit 1 is dropped on the
 * event after its single fire.
 */
using UnityEngine;

namespace Trigger
{
	/// <summary>分组死亡时被触发</summary>
	public class Condition_GroupDead : TriggerNode
	{
		public int m_group;
		public int m_numberLimit;
		public float m_life;
		private float m_lifeTime = 0;

		public override void Init(params object[] list)
		{
			m_group = (int)list[0];
			m_numberLimit = (int)list[1];

			m_life = (float)list[2];
			m_lifeTime = Time.time + m_life;
			m_triggerEvent = TriggerEvent.GroupDead;
		}

		public override string SyncOut()
		{
			return string.Format("{0},{1},{2:0.0###},{3:0.0###}", m_group, m_numberLimit, m_life, m_lifeTime);
		}
		public override void SyncIn(string str)
		{
			object[] l = BTTool.Instance.StrToList(str);
			m_group = (int)l[0];
			m_numberLimit = (int)l[1];

			m_life = (float)l[2];
			m_lifeTime = (float)l[3];
		}

		public override bool Run(TriggerEventContext context)
		{
			bool m_tobeFinished = false;

			if (m_numberLimit > 0)
			{
				//时间到之前
				if (m_life == 0 || Time.time < m_lifeTime)
				{
					if ((int)context.GetParam("group") == m_group)
					{
						m_tobeFinished = true;
						m_numberLimit--;
					}
				}
				//时间到了
				else
				{
					m_tobeRemoved = true;
				}
			}
			else
			{
				m_tobeRemoved = true;
			}

			return Result(m_tobeFinished);
		}
	}
}
