// Part of the stand-in for DOTween: the Transform/Component shortcuts and the tween settings/control extensions.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Position(target, endValue, duration, -1, snapping);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => Position(target, new Vector3(endValue, 0f, 0f), duration, 0, snapping);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => LocalPosition(target, endValue, duration, -1, snapping);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => LocalPosition(target, new Vector3(endValue, 0f, 0f), duration, 0, snapping);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => LocalPosition(target, new Vector3(0f, endValue, 0f), duration, 1, snapping);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => Scale(target, endValue, duration, -1);

        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => Scale(target, new Vector3(endValue, endValue, endValue), duration, -1);

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
            => Scale(target, new Vector3(endValue, 0f, 0f), duration, 0);

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
            => Scale(target, new Vector3(0f, endValue, 0f), duration, 1);

        // Fast: to the given angles the shortest way round. LocalAxisAdd: turns by the given angles about the local
        // axes, added to the local Euler angles (exact for a turn about one axis, as the game does about z).
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => mode == RotateMode.LocalAxisAdd ? target.DOLocalRotate(endValue, duration, mode)
                : new Tweener(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration) { angles = true };

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => new Tweener(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration)
                { angles = mode == RotateMode.Fast, relative = mode == RotateMode.LocalAxisAdd };

        private static Tweener Position(Transform t, Vector3 end, float duration, int axis, bool snap)
            => new Tweener(t, () => t.position, v => t.position = v, end, duration) { axis = axis, snap = snap };

        private static Tweener LocalPosition(Transform t, Vector3 end, float duration, int axis, bool snap)
            => new Tweener(t, () => t.localPosition, v => t.localPosition = v, end, duration) { axis = axis, snap = snap };

        private static Tweener Scale(Transform t, Vector3 end, float duration, int axis)
            => new Tweener(t, () => t.localScale, v => t.localScale = v, end, duration) { axis = axis };

        // These act on the alive tweens (nested ones too) whose target is the component, and return their count.
        public static int DOKill(this Component target, bool complete = false)
            => DOTween.ForTarget(target, t => t.Kill(complete));

        public static int DOPause(this Component target)
            => DOTween.ForTarget(target, t => t.playing = false);

        /// <summary>
        /// The includeDelay argument is ignored here, since tweens in this stub have no delay; in
        /// DOTween it decides whether the start delay plays again.
        /// </summary>
        public static int DORestart(this Component target, bool includeDelay = true)
            => DOTween.ForTarget(target, t => t.Restart(includeDelay));

        public static int DORewind(this Component target, bool includeDelay = true)
            => DOTween.ForTarget(target, t => { t.Rewind(); t.playing = false; });
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        // true: the tween runs on unscaled time (unaffected by Time.timeScale).
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independent = isIndependentUpdate; return t; }

        /// <summary>
        /// This stub takes new loop settings even after the tween has started; DOTween ignores
        /// SetLoops once a tween has started.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        /// <summary>
        /// This stub appends even after the sequence has started; DOTween ignores Append on a
        /// sequence that has already started.
        /// </summary>
        public static Sequence Append(this Sequence s, Tween t) { s.Add(t, null, 0f); return s; }

        public static Sequence AppendInterval(this Sequence s, float interval) { s.Add(null, null, interval); return s; }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.Add(null, callback, 0f); return s; }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween { if (t.active) t.playing = true; return t; }

        // Back to the start values and playing again; a killed tween stays dead.
        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (!t.active) return;
            t.Rewind();
            t.playing = true;
        }
    }
}
