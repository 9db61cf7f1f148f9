/*
 * Plays an entity's appearance sequence from an AppearEffectVo chosen by type. An optional spawned
 * effect plays after effectDelay. After actionDelay, an optional dissolve runs on the entity's
 * material, followed by an optional action. Active sets the sequence up, Update must be called
 * each frame to advance it, and ActionEnd for the configured action marks the action done. When
 * both dissolve and action are complete, or when no config exists for the type, the entity's
 * IsBorning flag is cleared and the effect deactivates.
 */
using UnityEngine;
using System.Globalization;

namespace Engine
{
    /// <summary>
    /// 怪物子弹出生特效
    /// </summary>
    public class EntityBornEffect
    {
        public const float ETICK_TOTAL = 6.0f; //动作总时间 在没有动作的情况下完成 （6秒以内的新生播放）

        private AppearEffectVo _effectVo;

        private EntityBase _caster;

        private Material _material;

        private float _tick;
        private float _eTick;

        private bool _isActive;         // 是否活动中

        private bool _isDissolveTrigger;     // 是否溶解已经触发
        private bool _isDissolveComplete;    // 是否溶解完成

        private bool _isActionTrigger;       // 动作是否已经触发
        private bool _isActionComplete;      // 动作是否完成

        private bool _isEffectTrigger;  //是否播放特效

        private Shader _defaultShader;
        private Buff.DissolveAppearShader _dissolveShader;

        private float _dissolveFactor = 1.0f;

        public bool isActive
        {
            get { return _isActive; }
        }

        public EntityBornEffect( EntityBase entity)
        {

            _caster = entity;
            _dissolveShader = new Buff.DissolveAppearShader();
            _dissolveShader.SetParams(Buff.ShaderParams.Instance.GetParams(Buff.SHADER_PARAM_TYPE.DISSOLVE_APPEAR));
        }

        public void Active( int type)
        {
            if (_isActive)
                return;

            _isActive = true;

            // Without a renderer there is no material, and DissolveTrigger then skips the dissolve
            // entirely.
            if (_caster.reander != null)
            {
                _material = _caster.reander.material;
                _defaultShader = _material.shader;
            }
            _effectVo = DataEntry.objEffectModel.GetObjEffectVo(type);
            if (_effectVo == null)
            {
                CallBack();
                Deactive();
                return;
            }

            _tick = 0;
            _eTick = 0;
            _isEffectTrigger = false;
            _isActionTrigger = false;
            _isDissolveTrigger = false;  
            // An action id of 0 and a non-positive dissolveTime mark those phases done from the
            // start.
            _isActionComplete = _effectVo.actionId == 0;
            _isDissolveComplete = _effectVo.dissolveTime <= 0f;   // dissolveTime <= 0
            if (!_isDissolveComplete)
            {
                // The dissolve shader is applied at once with factor 1, before actionDelay, so the
                // entity holds that state while it waits.
                DissolveTrigger();
            }
            // One zero-length step runs inside Active, so a zero effectDelay plays the effect at
            // once. When actionDelay is not positive, a config with no dissolve and no action also
            // finishes here.
            Update(0f);
        }

        public void Deactive()
        {
            if (!_isActive)
                return;

            _isActive = false;
            _effectVo = null;
            _material = null;
            _defaultShader = null;
        }

        public void ActionBegin( int actionId)
        {
            if (!_isActive || actionId != _effectVo.actionId)
                return;
        }

        public void ActionEnd(int actionId)
        {
            if (!_isActive || actionId != _effectVo.actionId)
                return;
            // Only the configured action id counts, so other actions ending leave the phase open.
            _isActionComplete = true;
        }

        public void Update( float dt)
        {
            if (!_isActive)
                return;

            _tick += dt;
            // The effect plays once, on the first frame _tick reaches effectDelay, whatever state
            // the other phases are in.
            if(!_isEffectTrigger && _tick >= _effectVo.effectDelay)
            {
                //特效延时到了
                _isEffectTrigger = true;
                PlayEffect();
            }

            if (_tick < _effectVo.actionDelay)
                return;

            if (_isDissolveComplete && _isActionComplete )
            {
                CallBack();
                Deactive();
                return;
            }

            // 溶解
            if (!_isDissolveComplete)
            {
                // The first frame past actionDelay only sets the flag, and dissolving advances
                // from the next frame, timed from actionDelay.
                if (!_isDissolveTrigger)
                {
                    _isDissolveTrigger = true;
                    //不再需要设置shader
                }
                else
                {
                    DissolveUpdate( _tick - _effectVo.actionDelay);
                }
            }

            // 动作
            if (!_isActionComplete && _isDissolveComplete && !_isActionTrigger)
            {
                _isActionTrigger = true;
                _caster.ActionBegin(_effectVo.actionId, true);
            }
            // _eTick counts from the frame the action started. Past 6 seconds the action counts as
            // done even without ActionEnd, and the next Update finishes the sequence.
            if (_isActionTrigger)
            {
                _eTick += dt;
                if (_eTick > ETICK_TOTAL)
                {
                    _isActionComplete = true;
                    return;
                }
            }
        }

        private void DissolveTrigger()
        {
            if (_material == null)
            {
                _isDissolveComplete = true;
            }
            else
            {
                _dissolveShader.ApplyShader(_material);
                _dissolveFactor = 1.0f;
                _material.SetFloat("_DissolveFactor", _dissolveFactor);
            }
        }

        private void DissolveUpdate(float dt)
        {
            // Once elapsed time reaches dissolveTime, the original shader is restored; the factor
            // is still written below, clamped to 0.
            if (dt >= _effectVo.dissolveTime)
            {
                _isDissolveComplete = true;

                // 溶解效果 完成，恢复材质
                if (_material != null && _defaultShader != null)
                {
                    _material.shader = _defaultShader;
                }
            }

            // The factor runs from 1 down to 0 over dissolveTime. For example, dissolveTime 2 with
            // 0.5 s elapsed gives 0.75.
            _dissolveFactor = Mathf.LerpAngle(1.0f, 0.0f, dt / _effectVo.dissolveTime);
            _material.SetFloat("_DissolveFactor", _dissolveFactor);
        }

        private void CallBack()
        {
            _caster.IsBorning = false;
        }

        /// <summary>
        /// 播放特效
        /// </summary>
        public void PlayEffect()
        {
            if (_effectVo.effectId > 0)
            {
                // A local copy is captured because Deactive clears _effectVo, and the load may
                // finish after that.
                AppearEffectVo effectVo = _effectVo;
                IzCommonEffect.ON_LOAD_RES_FINISH callBack = (kEffect, bSucceed, kArg) =>
                {
                    if (bSucceed)
                    {
                        string[] res = effectVo.offsetCoord.Split(new char[] { ',' });
                        Vector3 offset;
                        // offsetCoord is read as x,y,z with invariant culture and added to the
                        // caster's position at load time. Any other part count leaves the effect
                        // where it loaded.
                        if (res.Length == 3)
                        {
                            offset = new Vector3(float.Parse(res[0], CultureInfo.InvariantCulture), float.Parse(res[1], CultureInfo.InvariantCulture), float.Parse(res[2], CultureInfo.InvariantCulture));
                            offset += _caster.position;
                            kEffect.m_kGO.transform.position = offset; 
                        }
                        kEffect.SetNotCacheEffectEndTime(effectVo.effectTime);
                        kEffect.Play(null,0);
                    }
                
                };

                IzCommonEffect effect = IzCommonEffectManager.ms_kSig.CreateEffect((uint)_effectVo.effectId);
                effect.LoadResByType(callBack, null);
            }
        } 
    }
}
