/*
 * Exception type for errors in UGUI components.
 */
using UnityEngine;
using System;

namespace UGUIExtend
{
	// 自定义异常 UGUI组件异常
	class UGUIComponentError : Exception
	{
		public UGUIComponentError () :
		base() {}
	}
}
