/*
 * Fires when a counter event reports counter m_order at a value that meets the configured
 * comparison. It fires a limited number of times, within an optional lifetime. Init, SyncOut and
 * SyncIn must keep the same field order, because the sync string is read back by position.
 */
using UnityEngine;

namespace Trigger
{
	/// <summary>计数器达到一定数目就触发</summary>
	public class Condition_Counter : TriggerNode
	{
		public int m_order;
		public int m_count;
		public int m_reset;
		public int m_type;//0->等于计数器   +-> >   -->
		public int m_numberLimit;
		public float m_life;
		private float m_lifeTime = 0;

		public override void Init(params object[] list)
		{
			m_order = (int)list[0];
			m_count = (int)list[1];
			m_reset = (int)list[2];
			m_type = (int)list[3];
			m_numberLimit = (int)list[4];

			m_life = (float)list[5];
			m_lifeTime = Time.time + m_life;
			m_triggerEvent = TriggerEvent.Counter;
		}

		public override string SyncOut()
		{
			return string.Format("{0},{1},{2},{3},{4},{5:0.0###},{6:0.0###}", m_order, m_count, m_reset, m_type, m_numberLimit, m_life, m_lifeTime);
		}
		public override void SyncIn(string str)
		{
			object[] l = BTTool.Instance.StrToList(str);
			m_order = (int)l[0];
			m_count = (int)l[1];
			m_reset = (int)l[2];
			m_type = (int)l[3];
			m_numberLimit = (int)l[4];

			m_life = (float)l[5];
			m_lifeTime = (float)l[6];
		}

		/// <summary>
		/// m_type 0 needs an exact match, a negative m_type needs a lower count, and a positive one
		/// needs a higher count. For example, m_count 5 with m_type 1 fires at 6 but not at 5.
		/// </summary>
		private bool Ok(int count)
		{
			if (m_type == 0)
			{
				return count == m_count;
			}
			else if (m_type < 0)
			{
				return count < m_count;
			}
			else
			{
				return count > m_count;
			}
		}

		public override bool Run(TriggerEventContext context)
		{
			bool m_tobeFinished = false;

			if (m_numberLimit > 0)
			{
				//时间到之前
				if (m_life == 0 || Time.time < m_lifeTime)
				{
					int counter_id = (int)context.GetParam("counter_id");
					int counter_num = (int)context.GetParam("counter_num");
					if (counter_id == m_order && Ok(counter_num))
					{
						m_tobeFinished = true;
						m_numberLimit--;
						// With m_reset above 0, the counter is moved back by the value just
						// reached, e.g. UpdateCounter(order, -6) after a match at 6.
						if (m_reset > 0)
						{
							context.scene.UpdateCounter(m_order, -1 * counter_num);
						}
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
