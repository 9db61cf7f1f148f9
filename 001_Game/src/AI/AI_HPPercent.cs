/*
 * Monster AI whose whole tree is one Action_DoAI leaf, fed the three lists unpacked from the
 * creation parameters.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AI
{
	public class AI_HPPercent:AIBase{

        public List<float> m_hppercentRateList;

        public List<int> m_aiidList;
        public List<List<object>> m_aiparamsList;

        /// <summary>
        /// list[0], list[1] and list[2] must each be a List&lt;object&gt;, holding boxed floats,
        /// boxed ints and nested List&lt;object&gt; values respectively. Each call replaces all
        /// three lists with fresh ones.
        /// </summary>
        public override void SetParams(object[] list)
        {
            m_hppercentRateList = new List<float>();
            m_aiidList = new List<int>();
            m_aiparamsList = new List<List<object>>();

            ((List<object>)list[0]).ForEach(X => m_hppercentRateList.Add((float)X));
            ((List<object>)list[1]).ForEach(X => m_aiidList.Add((int)X));
            ((List<object>)list[2]).ForEach(X => m_aiparamsList.Add((List<object>)X));
        }


        protected override BTNode<EntityBase> BT() {
            return Leaf<Action_DoAI>(m_hppercentRateList, m_aiidList, m_aiparamsList);
		}
	}
}
