/*
 * Spawns one configured scene object when its trigger fires: Run finds the entry for m_order in
 * the scene's object table and passes its fields to AddObj.
 */
using Common.Utils;
using Engine;
using Engine.Utility;
using UnityEngine;
using Utility;

namespace Trigger
{
	/// <summary>添加物件</summary>
	public class Action_AddObj : TriggerNode
	{
		public int m_order = 0;
		public int m_postype = 0;

		public override void Init(params object[] list)
		{
			m_order = (int)list[0];
			m_postype = (int)list[1];
		}

		public override bool Run(TriggerEventContext context)
		{
			SceneBase scene = context.scene;
			SceneObjVo vo;
			var objDic = DataEntry.sceneObjModel.GetSceneObjDic(scene.Id());
			objDic.TryGetValue(m_order, out vo);
			Vector3 pos;
			// m_postype 1 uses the table's bornx/borny/bornz; any other value takes the event's
			// "pos" parameter.
			if (m_postype == 1)
			{
				pos = new Vector3(vo.bornx, vo.borny, vo.bornz);
			}
			else
			{
				pos = (Vector3) context.GetParam("pos");
			}
			scene.AddObj(vo.otype, vo.protoid, pos, vo.force, vo.order, vo.group, vo.intype, vo.face, 0, vo.buffids, 0);
			return true;
		}
	}
}
