/*
 * Pools SkillBase objects. GetSkill pops the most recently reclaimed object, or makes a new one,
 * and sets its config for the id and level; SkillBase.Release returns objects to the pool through
 * Reclaim.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Engine
{
	public class SkillManager : Singleton<SkillManager>
	{
		//cache skill cell.
		List<SkillBase> m_listCache;

		public SkillManager()
		{
			m_listCache = new List<SkillBase>();
		}

		public SkillBase GetSkill(int id , int lv )
		{
			SkillBase kSkill = null;
			SkillVo skillVo = DataEntry.skillModel.GetSkillConfig(id, lv);

			if (m_listCache.Count > 0)
			{
				int iIdx = m_listCache.Count - 1;
				kSkill = m_listCache[iIdx];

				m_listCache.RemoveAt(iIdx);
			}
			else
			{
				kSkill = new SkillBase();
			}

			kSkill.SetConfig ( skillVo );
            return kSkill;
		}
		
		public void Reclaim( SkillBase kSkill )
		{
			// There is no duplicate check, so reclaiming the same object twice lets GetSkill hand
			// it out twice.
			m_listCache.Add(kSkill);
		}

		public void Release()
		{
			m_listCache.Clear();
		}
	}
}
