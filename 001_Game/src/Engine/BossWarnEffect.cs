/*
 * Runs a two-second warning when a boss appears. Active shows a UI panel whose image alpha pulses
 * in Update. When the time runs out, the monster's ShowBossUP is called and the panel is hidden.
 * The panel is loaded asynchronously on first use and reused after that.
 */
namespace Engine
{
    /// <summary>
    /// boss出生的时候的警告特效
    /// </summary>
    public class BossWarnEffect
    {
        private const float TOTAL = 2f;    // 总时间

        private UnityEngine.GameObject _UIGO;

        private UnityEngine.UI.Image _Image;

        private float _Offset = 0.04f;

        private UnityEngine.Color Color = new UnityEngine.Color(10.0f ,100.0f, 100.0f , 1);

        private float _tick;
        private float _colorA;

        private EntityMonster _monster;


        private bool _isActive;

        public bool isActive
        {
            get { return _isActive; }
        }

        public void Active(EntityMonster monster)
        {
            // A second Active while running is ignored, so the timer and the monster are not
            // replaced.
            if (_isActive)
                return;

            _isActive = true;
            _tick = 0.0f;
            _colorA =0.0f;
            _monster = monster;
            LoadWarnUI();
        }

        public void Deactive()
        {
            if (!_isActive)
                return;

            _isActive = false;
            if (_UIGO != null)
            {
                UtilsExtends.SetActiveExt( _UIGO, false);
            }
        }

        public void Update(float dt)
        {
            if (!_isActive)
                return;

            _tick += dt;
            if (_tick > TOTAL)
            {
                // The monster's callback runs before Deactive hides the panel, and only once per
                // activation because Update stops when inactive.
                CallBack();
                Deactive();
            }
            else
            {
                // Alpha moves by 0.04 per Update call, not per second. Once it passes Color.a (1),
                // the step flips sign and alpha falls until it drops below 0, then rises again, so
                // the panel pulses.
                if (_colorA < 0 || _colorA > Color.a)
                {
                    _Offset = -_Offset;
                }
                _colorA += _Offset;
                if (_Image != null)
                {
                    _Image.color = new UnityEngine.Color(_Image.color.r, _Image.color.g, _Image.color.b, _colorA);
                }
            }
        }

        private void CallBack()
        {
            if (_monster != null)
            {
                _monster.ShowBossUP();
            }
        }

        private void LoadWarnUI()
        {
            if (_UIGO == null)
            {
                string url = URLConst.GetUI("UGUIWarPanel");
                IzModelCache.ON_MODEL_LOADED callback = (kGO, kArg) =>
                {
                    _UIGO = kGO;
                    _Image = _UIGO.GetComponent<UnityEngine.UI.Image>();
                    UtilsExtends.SetParentExt(_UIGO.transform, GameTools.UICanvas.transform, false);
                    // Visibility follows _isActive at load time, so a panel that finishes loading
                    // after Deactive stays hidden.
                    UtilsExtends.SetActiveExt(_UIGO, _isActive);
                };

                IzModelCache.ms_kSig.GetModel(url, callback, null, 500, false);
            }
            else 
                UtilsExtends.SetActiveExt(_UIGO, true);
        }
    }
}
