/*
 * One page dot of a ScrollPageDisplay. Like KToggle's, its "checkmark" child is active only while the
 * dot is selected, that is while its page is the current one.
 */
using UnityEngine;

namespace Game.UI.UIComponent
{
    public class ScrollPageDisplayListItem : KList.KListItemBase
    {
        private GameObject _checkmarkGo;

        protected override void Awake()
        {
            _checkmarkGo = GetChild(KToggle.CHILD_CHECKMARK);
            IsSelected = false;
        }

        public override bool IsSelected
        {
            get { return base.IsSelected; }
            set
            {
                base.IsSelected = value;
                if (_checkmarkGo != null)
                    _checkmarkGo.SetActive(value);
            }
        }
    }
}
