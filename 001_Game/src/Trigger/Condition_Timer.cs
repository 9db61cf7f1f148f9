/*
 * Acts as a repeating timer: it fires every m_interval seconds, at most m_numberLimit times, and
 * stops matching after m_life seconds unless m_life is 0. Run only sees the time on timer ticks,
 * which TriggerMgr sends every 0.5 s, so each fire lands on the first tick at or after the
 * deadline.
 */
using UnityEngine;

namespace Trigger
{
	/// <summary>倒计时为零的时候触发   可周期触发</summary>
	public class Condition_Timer : TriggerNode
	{
		public float m_interval = 0;
		public int m_numberLimit = 0;
		public float m_life = 0;

		private float m_nextTime = 0;
		private float m_lifeTime = 0;

		//类似实时定时器 m_interval触发间隔 m_numberLimit触发次数 m_life存活时间
		public override void Init(params object[] list)
		{
			m_interval = (float)list[0];
			m_numberLimit = (int)list[1];
			m_life = (float)list[2];

			float now = Time.time;
			m_nextTime = now + m_interval;
			m_lifeTime = now + m_life;
			m_triggerEvent = TriggerEvent.Timer;
		}

		public override string SyncOut()
		{
			return string.Format("{0:0.0###},{1},{2:0.0###},{3:0.0###},{4:0.0###}", m_interval, m_numberLimit, m_life, m_nextTime, m_lifeTime);
		}
		public override void SyncIn(string str)
		{
			object[] l = BTTool.Instance.StrToList(str);
			m_interval = (float)l[0];
			m_numberLimit = (int)l[1];
			m_life = (float)l[2];
			m_nextTime = (float)l[3];
			m_lifeTime = (float)l[4];
		}

		public override bool Run(TriggerEventContext context)
		{
			bool m_tobeFinished = false;

			if (m_numberLimit > 0)
			{
				float now = Time.time;
				//时间到之前
				if (m_life == 0 || now < m_lifeTime)
				{
					if (now >= m_nextTime)
					{
						m_tobeFinished = true;
						// The next deadline counts from the tick that fired, not from the old
						// deadline; e.g. interval 2 and a fire at 12.3 set the next deadline to
						// 14.3.
						m_nextTime = now + m_interval;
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
