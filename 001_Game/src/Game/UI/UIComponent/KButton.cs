/*
 * Button that mirrors its pointer state (normal, over, down, disable) onto its KButtonStateFacade,
 * which forwards it to state-switching children. It re-raises each pointer event with the button
 * as sender. Built-in transitions are turned off, so visuals come only from the state children.
 * While the button is not interactable, state changes are ignored, so the disable look persists
 * through hover and clicks.
 */
using System.Collections.Generic;

using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Game.UI.UIComponent
{
	[RequireComponent(typeof(KButtonStateFacade))]
	public class KButton : Button, IKContainer
	{
		public KComponentEvent<KButton, PointerEventData> onPointerUp = new KComponentEvent<KButton, PointerEventData>();
		public KComponentEvent<KButton, PointerEventData> onPointerDown = new KComponentEvent<KButton, PointerEventData>();
		public KComponentEvent<KButton, PointerEventData> onPointerEnter = new KComponentEvent<KButton, PointerEventData>();
		public KComponentEvent<KButton, PointerEventData> onPointerExit = new KComponentEvent<KButton, PointerEventData>();


		private KButtonStateFacade _stateBunch;

		protected override void Awake()
		{
			// The facade must be cached before Initialize, since SetState writes to it.
			CreateChildren();
			
			Initialize();
		}

		private void Initialize()
		{
			transition = Transition.None;
			
			SetState(KButtonState.NORMAL);
		}

		private void CreateChildren()
		{
			_stateBunch = GetComponent<KButtonStateFacade>();
		}


		//========================================= Event Handler Start ===============================================//

		public override void OnPointerDown(PointerEventData evtData)
		{
			base.OnPointerDown(evtData);

			SetState(KButtonState.DOWN);

			onPointerDown.Invoke(this, evtData);
		}

		public override void OnPointerUp(PointerEventData evtData)
		{
			base.OnPointerUp(evtData);
				
			// On release, the over look returns only if the pointer is still over this button;
			// otherwise the state goes back to normal.
			SetState(evtData.hovered.Contains(gameObject) ? KButtonState.OVER : KButtonState.NORMAL);
				
			onPointerUp.Invoke(this, evtData);
		}

		public override void OnPointerEnter(PointerEventData evtData)
		{
			base.OnPointerEnter(evtData);

			SetState(KButtonState.OVER);
				
			onPointerEnter.Invoke(this, evtData);
		}

		public override void OnPointerExit(PointerEventData evtData)
		{
			base.OnPointerExit(evtData);

			SetState(KButtonState.NORMAL);

			onPointerExit.Invoke(this, evtData);
		}

		//========================================= Event Handler End ================================================//
		
		
		protected virtual void SetState(string state)
		{
			if (!interactable)
				return;
				
			_stateBunch.State = state;
		}

		/// <summary>
		/// Hides Selectable.interactable with new, so state updates happen only when it is set
		/// through a KButton-typed reference; a Selectable-typed reference reaches the base
		/// property directly.
		/// </summary>
		public new bool interactable
		{
			get
			{
				return base.interactable;
			}
			set
			{
				// Order matters. Enabling happens first so that SetState is not blocked. Disabling
				// applies the disable look while the button is still interactable, because
				// afterwards SetState would return early.
				if (value)
				{
					base.interactable = value;
					SetState(KButtonState.NORMAL);
				}
				else
				{
					SetState(KButtonState.DISABLE);
				}

				base.interactable = value;
			}
		}
		
		
		#region IKContainerBehaviour
		
		public GameObject GetChild(string childPath)
		{
			return KComponentUtil.GetChild(gameObject, childPath);
		}
		
		public T GetChildComponent<T>(string childPath) where T : Component
		{
			return GetChild(childPath).GetComponent<T>();
		}
		
		public T AddChildComponent<T>(string childPath) where T : Component
		{
			return GetChild(childPath).AddComponent<T>();
		}

		public List<IStateChangeable> GetStateChangeableChildren()
		{
			return KComponentUtil.GetStateChangeableChildren(gameObject);
		}
		
		#endregion
	}
}
