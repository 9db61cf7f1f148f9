// Part of the stand-in for the Unity engine: Animation, Animator and AnimationEvent. No clips play; parameters and speed hold values.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate = 0, BasedOnRenderers = 1 }

    /// <summary>
    /// Stop has an empty body here, whereas Unity's Animation.Stop stops every animation playing on
    /// the component.
    /// </summary>
    public sealed class Animation : Behaviour { public void Stop() { } }

    public sealed class AnimationEvent
    {
        public int intParameter { get; set; }
        public string stringParameter { get; set; } = "";
        public float time { get; set; }
    }

    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        public float length { get; internal set; }
        public float normalizedTime { get; internal set; }
        public int tagHash { get; internal set; }
    }

    public struct AnimatorTransitionInfo { public float normalizedTime { get; internal set; } }

    public sealed class Animator : Behaviour
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<int, int> ints = new Dictionary<int, int>();
        public float speed { get; set; } = 1f;
        public bool logWarnings { get; set; } = true;
        public AnimatorCullingMode cullingMode { get; set; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public int layerCount => 1;

        // The same string always gives the same id (FNV-1a).
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name ?? "") { h ^= c; h *= 16777619; }
                return (int)h;
            }
        }

        public void SetFloat(string name, float value) => floats[StringToHash(name)] = value;
        public void SetInteger(string name, int value) => ints[StringToHash(name)] = value;
        public void SetInteger(int id, int value) => ints[id] = value;
        /// <summary>
        /// These are fixed values: every state reports length 1 and normalized time 0, and no
        /// transition is ever under way, whereas Unity reports the state that is actually playing.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { length = 1f };
        public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex) => new AnimatorTransitionInfo();
        public bool IsInTransition(int layerIndex) => false;
    }
}
