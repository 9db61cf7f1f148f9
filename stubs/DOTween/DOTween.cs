// Part of the stand-in for DOTween: the DOTween entry class, its small types and the frame updater.
// Updater: every tween ever created lives in one list; DOTween.Tick is hooked to UnityEngine.EngineLoop.FrameBegin
// (hooked again, idempotently, by Init and by each new tween, so an engine reset that drops handlers loses nothing).
// Each frame it advances the playing top-level tweens by Time.deltaTime, or Time.unscaledDeltaTime after SetUpdate(true).
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core { }
namespace DG.Tweening.Plugins.Options { }

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast, LocalAxisAdd }

    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    public interface IDOTweenInit { }

    public static class DOTween
    {
        private sealed class Settings : IDOTweenInit { }

        private static readonly IDOTweenInit settings = new Settings();
        // All alive tweens, nested ones included (target operations reach those too); only top-level ones are ticked.
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            Hook();
            return settings;
        }

        public static void Clear(bool destroy = false)
        {
            foreach (Tween t in tweens) t.active = false;
            tweens.Clear();
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static void Add(Tween t)
        {
            Hook();
            tweens.Add(t);
        }

        private static void Hook()
        {
            EngineLoop.FrameBegin -= Tick;
            EngineLoop.FrameBegin += Tick;
        }

        private static void Tick()
        {
            float dt = Time.deltaTime, unscaled = Time.unscaledDeltaTime;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || !t.playing || t.nested) continue;
                if (t.TargetGone) { t.Kill(false); continue; }
                if (t.Goto(t.time + (t.independent ? unscaled : dt)) && t.active)
                {
                    t.Kill(false);
                    if (t.onComplete != null) t.onComplete();
                }
            }
        }

        // Applies op to each alive tween whose target is the given object; returns how many it touched.
        internal static int ForTarget(object target, System.Action<Tween> op)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active && ReferenceEquals(t.target, target)) { op(t); n++; }
            }
            return n;
        }
    }
}
