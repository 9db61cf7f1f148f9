/*
 * One visual effect started by a skill: an effect event, a warning marker, or the effect on a hit
 * or at a bullet's or blink's end. Active loads the effect by id through IzCommonEffectManager and
 * plays it at the given place, facing and scale once it is loaded. With a transform to follow, the
 * effect keeps its starting offset from it every frame. It ends after its life time when one is
 * given, otherwise when the effect reports its own end or its object is gone; the caster's skill
 * break also ends it when canBreak is set (SkillObjCtrl.CancelAllCanBreakEffect).
 */
using UnityEngine;

namespace Engine
{
    public class SkillEffect : SkillObj<SkillEffect>
    {
        IzCommonEffect _effect;
        bool _loaded;
        Transform _follow;
        Vector3 _offset;
        Vector3 _pos;
        Vector3 _dir;
        Vector3 _scale;
        float _lifeTime;
        float _time;

        public SkillEffect()
        {
        }

        /// <summary>
        /// lifeTime 0 or below lets the effect run until it ends by itself.
        /// </summary>
        public void Active(int effectId, int casterId, bool breakable, Vector3 pos, Vector3 dir, Vector3 scale, Transform follow, float lifeTime)
        {
            if (SKILL_OBJ_STATE.ACTIVE == _state)
            {
                return;
            }
            _state = SKILL_OBJ_STATE.ACTIVE;
            ownerId = casterId;
            canBreak = breakable;
            _pos = pos;
            _dir = dir;
            _scale = scale;
            _follow = follow;
            _offset = follow != null ? pos - follow.position : Vector3.zero;
            _lifeTime = lifeTime;
            _time = 0.0f;
            _loaded = false;

            _effect = IzCommonEffectManager.ms_kSig.CreateEffect((uint)effectId);
            if (_effect == null)
            {
                Deactive();
                return;
            }
            _effect.LoadResByType(OnLoaded, null);
        }

        void OnLoaded(IzCommonEffect effect, bool succeed, object arg)
        {
            // A load that finishes after the effect was ended belongs to nobody any more.
            if (effect != _effect)
            {
                return;
            }
            if (!succeed || effect.m_kGO == null)
            {
                Deactive();
                return;
            }
            _loaded = true;
            Transform trans = effect.m_kGO.transform;
            trans.position = _pos;
            if (_dir != Vector3.zero)
            {
                trans.forward = _dir;
            }
            trans.localScale = _scale;
            effect.SetEndCallback(OnEnd);
            effect.Play(null, _lifeTime > 0.0f ? EFFECT_PLAY_MODE.FOREVER : EFFECT_PLAY_MODE.ONCE);
        }

        void OnEnd(IzCommonEffect effect, string aniName, object arg)
        {
            if (effect == _effect && _lifeTime <= 0.0f)
            {
                Deactive();
            }
        }

        public override void Update(float elapsedTime)
        {
            if (SKILL_OBJ_STATE.DEACTIVE == _state)
            {
                return;
            }
            _time += elapsedTime;
            if (_follow)
            {
                _pos = _follow.position + _offset;
            }
            if (_loaded)
            {
                if (_effect.m_kGO == null)
                {
                    Deactive();
                    return;
                }
                _effect.m_kGO.transform.position = _pos;
            }
            if (_lifeTime > 0.0f && _time >= _lifeTime)
            {
                Deactive();
            }
        }

        public override void Deactive()
        {
            if (SKILL_OBJ_STATE.DEACTIVE == _state)
            {
                return;
            }
            _state = SKILL_OBJ_STATE.DEACTIVE;
            IzCommonEffect effect = _effect;
            _effect = null;
            _follow = null;
            _loaded = false;
            if (effect != null)
            {
                effect.Release();
            }
            SkillObjCtrl<SkillEffect>.Instance.Reclaim(this);
        }
    }
}
