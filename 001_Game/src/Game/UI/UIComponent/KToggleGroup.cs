/*
 * A ToggleGroup that tracks which of its KToggle children is on, as an index into its own list. It
 * raises onSelectedIndexChanged when a user toggle change moves the selection. Awake gathers the
 * child toggles, turns them all off and selects the first. RegisterToggle and UnregisterToggle
 * rebuild the list from the children and recompute the index. Setting SelectIndex turns a toggle
 * on without raising the event.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Game.UI.UIComponent
{
    [ExecuteInEditMode]
    public class KToggleGroup : ToggleGroup, IKContainer
	{
		/// <summary>
		/// -1 means no toggle is on; the list order is the hierarchy order returned by
		/// GetComponentsInChildren.
		/// </summary>
		private int _selectedIndex = -1;
        private List<KToggle> _toggleList;
		public KComponentEvent<KToggleGroup, int> onSelectedIndexChanged = new KComponentEvent<KToggleGroup, int>();

        protected override void Awake()
        {
            this.InitToggleList();
        }

        private void InitToggleList()
        {
            this._toggleList = new List<KToggle>();
            
            // Only active KToggle children are returned by this call.
            KToggle[] toggle = this.GetComponentsInChildren<KToggle>();
			
			foreach (var kToggle in toggle)
            {
                kToggle.isOn = false;
                kToggle.group = this;
                base.RegisterToggle(kToggle);
                kToggle.onValueChanged.AddListener(OnToggleValueChanged);
                this._toggleList.Add(kToggle);
            }
			
			// Needs at least one KToggle child, or the element-0 access throws. _selectedIndex is
			// set before isOn, so the resulting value change sees no index change and raises no
			// event.
			_selectedIndex = 0;
			_toggleList[_selectedIndex].isOn = true;
        }

		private void OnToggleValueChanged(bool isOn)
		{
			// Off events are ignored; selection is reported only when some toggle turns on.
			if (isOn)
			{
				int oldIndex = this._selectedIndex;
				
				UpdateSelectIndex();
				if (oldIndex != this._selectedIndex)
				{
					TriggerChangeEvent();
				}
			}
		}
		
		private void TriggerChangeEvent()
		{
			this.onSelectedIndexChanged.Invoke(this, _selectedIndex);
		}
		
		private void UpdateSelectIndex()
		{
			// Takes the first toggle that is on, in list order, or -1 if none is.
			this._selectedIndex = -1;
			for (int i = 0; i < this._toggleList.Count; i++)
			{
				KToggle toggle = this._toggleList[i];
				if (toggle.isOn)
				{
					this._selectedIndex = i;
					break;
				}
			}
		}
		
		
        public List<KToggle> GetToggleList()
        {
            return this._toggleList;
        }

        public KToggle this[int index]
        {
            get { return this._toggleList[index]; }
        }

        public int SelectIndex
        {
            get { return this._selectedIndex; }
            set
            {
                // The index is stored before isOn is set, so OnToggleValueChanged sees old equal
                // to new and onSelectedIndexChanged is not raised. An index outside the list
                // throws.
                if (value == this._selectedIndex) return;

                this._selectedIndex = value;
				
				this._toggleList[_selectedIndex].isOn = true;
            }
        }


        public void RegisterToggle(KToggle toggle)
        {
            toggle.group = this;
            base.RegisterToggle(toggle);
			
			// The list is rebuilt from the hierarchy, so the passed toggle is included only if it
			// is a child of this group.
			UpdateToggleList();
			UpdateSelectIndex();
        }

        public void UnregisterToggle(KToggle toggle)
        {
            toggle.group = null;
            base.UnregisterToggle(toggle);

			UpdateToggleList();
			UpdateSelectIndex();
        }
		
        private void UpdateToggleList()
        {
            this._toggleList = new List<KToggle>();

            KToggle[] toggleArray = this.GetComponentsInChildren<KToggle>();

            foreach (var toggle in toggleArray)
            {
				// Removing first keeps each toggle subscribed once, however often the list is
				// rebuilt.
				toggle.onValueChanged.RemoveListener(OnToggleValueChanged);
				
				// Toggles with a null group are left out. UnregisterToggle clears the group first,
				// so the unregistered toggle drops out even though it is still a child.
				if(toggle.group != null)
				{
					this._toggleList.Add(toggle);
					toggle.onValueChanged.AddListener(OnToggleValueChanged);
				}
            }
        }
		
        public GameObject GetChild(string childPath)
        {
            return KComponentUtil.GetChild(this.gameObject, childPath);
        }

        public T GetChildComponent<T>(string childPath) where T : Component
        {
            return this.GetChild(childPath).GetComponent<T>();
        }

        public T AddChildComponent<T>(string childPath) where T : Component
        {
            return this.GetChild(childPath).AddComponent<T>();
        }

        public List<IStateChangeable> GetStateChangeableChildren()
        {
            return KComponentUtil.GetStateChangeableChildren(this.gameObject);
        }
	}
}
