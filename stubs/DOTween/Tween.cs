// Part of the stand-in for DOTween: Tween (the timeline with loops), Tweener (one Vector3 value) and Sequence.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Tween keeps one position across all its loops: Goto clamps that position to the total
    /// length, brings each passed loop to its end (rewinding values between Restart loops), then
    /// renders the current loop, reversed on odd Yoyo loops. Tweener reads its start value on the
    /// first update, where it makes the end relative or the shortest turn for angles. It then eases
    /// between start and end, optionally rounding or writing one axis. Sequence lays its items end
    /// to end, drives nested tweens at their offsets, and calls callbacks when a forward pass
    /// reaches them. Kill removes a tween from DOTween's list and kills a sequence's nested tweens.
    /// </summary>
    public abstract class Tween
    {
        internal object target;
        internal Ease ease;
        internal int loops = 1;               // -1: forever
        internal LoopType loopType;
        internal bool independent, started, nested;
        internal bool active = true, playing = true;   // created alive and playing (autoplay)
        internal TweenCallback onComplete;
        internal float time;                  // position on the whole timeline, all loops included
        private int loop;                     // index of the loop last rendered

        internal Tween()
        {
            DOTween.Add(this);
        }

        internal abstract float Duration { get; }
        internal abstract void Startup();                    // reads the start values, on the first update
        internal abstract void Render(float t, bool forward);  // t: position inside one loop, yoyo already applied
        internal virtual void RewindValues() { }             // puts the values back at their start
        internal virtual bool TargetGone { get { return target is UnityEngine.Object o && o == null; } }

        internal float Total { get { return loops < 0 ? float.PositiveInfinity : Duration * loops; } }

        // Moves to the given timeline position; true once the end of the last loop is reached.
        internal bool Goto(float to)
        {
            if (!started) { started = true; Startup(); }
            float d = Duration, total = Total;
            if (d <= 0f) { time = 0f; Render(0f, true); return true; }
            time = to = Math.Max(0f, Math.Min(to, total));
            bool end = to >= total;
            int n = end ? loops - 1 : (int)(to / d);
            if (n < loop) loop = n;
            while (loop < n)
            {
                RenderLoop(d);
                loop++;
                if (loopType == LoopType.Restart) RewindValues();
            }
            RenderLoop(end ? d : to - n * d);
            return end;
        }

        private void RenderLoop(float t)
        {
            bool back = loopType == LoopType.Yoyo && (loop & 1) == 1;
            Render(back ? Duration - t : t, !back);
        }

        internal void Rewind()
        {
            time = 0f;
            loop = 0;
            if (started) RewindValues();
        }

        internal void Kill(bool complete)
        {
            if (!active) return;
            if (complete && loops >= 0 && Goto(Total) && onComplete != null) onComplete();
            active = false;
            DOTween.tweens.Remove(this);
            Sequence s = this as Sequence;
            if (s != null) foreach (Sequence.Item i in s.items) if (i.tween != null) i.tween.Kill(false);
        }
    }

    public class Tweener : Tween
    {
        private readonly Func<Vector3> get;
        private readonly Action<Vector3> set;
        private readonly float duration;
        private Vector3 start, end;
        internal int axis = -1;               // 0/1/2: only x/y/z is tweened
        internal bool snap, relative, angles;

        internal Tweener(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            this.target = target;
            this.get = get;
            this.set = set;
            this.end = end;
            this.duration = duration;
            ease = Ease.OutQuad;
        }

        internal override float Duration { get { return duration; } }

        internal override void Startup()
        {
            start = get();
            if (relative) end = start + end;
            else if (angles) end = start + new Vector3(Turn(end.x - start.x), Turn(end.y - start.y), Turn(end.z - start.z));
        }

        // Shortest way round for an angle difference, in [-180, 180).
        private static float Turn(float a)
        {
            return ((a % 360f) + 540f) % 360f - 180f;
        }

        internal override void Render(float t, bool forward)
        {
            if (TargetGone) return;
            float e = Easing.Evaluate(ease, duration > 0f ? t / duration : 1f);
            Vector3 v = start + (end - start) * e;
            if (snap) v = new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
            if (axis >= 0)
            {
                Vector3 c = get();
                if (axis == 0) c.x = v.x; else if (axis == 1) c.y = v.y; else c.z = v.z;
                v = c;
            }
            set(v);
        }

        internal override void RewindValues()
        {
            Render(0f, true);
        }
    }

    public sealed class Sequence : Tween
    {
        internal struct Item
        {
            public float at, length;
            public Tween tween;
            public TweenCallback callback;
        }

        internal readonly List<Item> items = new List<Item>();
        private float duration;
        private float last = -1f;             // position rendered last in this loop; -1 before the loop starts

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal void Add(Tween t, TweenCallback callback, float interval)
        {
            float length = interval;
            if (t != null)
            {
                t.nested = true;
                if (t.loops < 0) t.loops = 1;
                length = t.Total;
            }
            if (t != null || callback != null) items.Add(new Item { at = duration, length = length, tween = t, callback = callback });
            duration += length;
        }

        internal override float Duration { get { return duration; } }

        internal override void Startup() { }

        internal override bool TargetGone
        {
            get
            {
                foreach (Item i in items) if (i.tween != null && i.tween.active && i.tween.TargetGone) return true;
                return false;
            }
        }

        internal override void Render(float t, bool forward)
        {
            if (duration > 0f) t = duration * Easing.Evaluate(ease, t / duration);
            if (forward)
            {
                // In order: a callback placed after a tween runs once that tween has reached its end.
                for (int k = 0; k < items.Count && active; k++)
                {
                    Item i = items[k];
                    if (t < i.at || last >= i.at + i.length) continue;
                    if (i.callback != null) { i.callback(); continue; }
                    if (!i.tween.active) continue;
                    if (i.tween.Goto(Math.Min(t - i.at, i.length)) && i.tween.onComplete != null) i.tween.onComplete();
                }
            }
            else
            {
                for (int k = items.Count - 1; k >= 0; k--)
                {
                    Item i = items[k];
                    if (i.tween != null && i.tween.active && i.tween.started)
                        i.tween.Goto(Math.Max(0f, Math.Min(t - i.at, i.length)));
                }
            }
            last = t;
        }

        internal override void RewindValues()
        {
            for (int k = items.Count - 1; k >= 0; k--) if (items[k].tween != null) items[k].tween.Rewind();
            last = -1f;
        }
    }
}
