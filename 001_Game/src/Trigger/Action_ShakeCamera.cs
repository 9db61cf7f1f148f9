/*
 * Drives one camera effect, chosen by m_type, when its trigger fires. Init copies seven configured
 * values by position: the effect type, param1, the duration, then param3 to param6. The distance,
 * angle and FOV cases read param1 as a single float target. The vector cases read param1 as a list
 * whose first three entries become x, y and z, and pass that vector to the camera controller along
 * with param3 to param5 where needed. An m_type that matches no case does nothing, and Run returns
 * true either way.
 */
using System.Collections.Generic;
using CameraManager;
using LitJson;
using Engine;
using UnityEngine;
using Engine.Utility;

namespace Trigger
{
	/// <summary>震动相机</summary>
	public class Action_ShakeCamera : TriggerNode
	{
		public SKILL_CAMERA_TYPE m_type;
		public float m_duration = 0;
		public object param1;
		public object param3;
		public object param4;
		public object param5;
		public object param6;

		public override void Init(params object[] list)
		{
			m_type = (SKILL_CAMERA_TYPE)list[0];
			param1 = list[1];
			m_duration = (float)list[2];
			param3 = list[3];
			param4 = list[4];
			param5 = list[5];
			param6 = list[6];
		}

		public override bool Run(TriggerEventContext context)
		{
			Vector3 vec;
			List<float> tempList = new List<float>();
			float n;
			switch (m_type)
			{
				case SKILL_CAMERA_TYPE.焦点偏移:
					((List<object>)param1).ForEach((X)=>tempList.Add((float)X));
					vec = new Vector3((float)tempList[0], (float)tempList[1], (float)tempList[2]);
					CameraMgr.Instance.CameraCtrl.FocusPointOffsetTweening(vec, m_duration);
					break;
				case SKILL_CAMERA_TYPE.距离变化:
					CameraMgr.Instance.CameraCtrl.MagnitudeTweening((float)param1, m_duration);
					break;
				case SKILL_CAMERA_TYPE.水平角变化:
					CameraMgr.Instance.CameraCtrl.HorizontalAngleTweening((float)param1, m_duration);
					break;
				case SKILL_CAMERA_TYPE.竖直角变化:
					CameraMgr.Instance.CameraCtrl.VerticalAngleTweening((float)param1, m_duration);
					break;
				case SKILL_CAMERA_TYPE.FOV变化:
					CameraMgr.Instance.CameraCtrl.FOVTweening((float)param1, m_duration);
					break;
				case SKILL_CAMERA_TYPE.简谐振动:
					((List<object>)param1).ForEach((X)=>tempList.Add((float)X));
					vec = new Vector3((float)tempList[0], (float)tempList[1], (float)tempList[2]);
					CameraMgr.Instance.CameraCtrl.AddSimpleHarmonicMotion(vec, m_duration, (float)param3 , (float)param4, (float)param5);
					break;
				case SKILL_CAMERA_TYPE.振幅衰减的简谐振动:
					((List<object>)param1).ForEach((X)=>tempList.Add((float)X));
					vec = new Vector3((float)tempList[0], (float)tempList[1], (float)tempList[2]);
					CameraMgr.Instance.CameraCtrl.AddAttenuationSimpleHarmonicMotion(vec, m_duration, (float)param3 , (float)param4, (float)param5);
					break;
				case SKILL_CAMERA_TYPE.后座力模拟:
					((List<object>)param1).ForEach((X)=>tempList.Add((float)X));
					vec = new Vector3((float)tempList[0], (float)tempList[1], (float)tempList[2]);
					// The recoil call takes no duration; only the vector and param3 to param5 are
					// passed.
					CameraMgr.Instance.CameraCtrl.AddRecoil(vec, (float)param3, (float)param4, (float)param5);
					break;
			}
			return true;
		}
	}
}
