// Stand-in for the Unity engine: animation (Animator, clips, controllers). Plays nothing; keeps parameters, triggers and the state last played.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
        public float frameRate { get; set; } = 60f;
        public bool legacy { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public virtual AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public struct AnimationClipPair
    {
        public AnimationClip originalClip;
        public AnimationClip overrideClip;
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        private readonly Dictionary<AnimationClip, AnimationClip> m_Overrides = new Dictionary<AnimationClip, AnimationClip>();

        public AnimatorOverrideController() { }

        public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public override AnimationClip[] animationClips
        {
            get
            {
                AnimationClipPair[] pairs = clips;
                AnimationClip[] result = new AnimationClip[pairs.Length];
                for (int i = 0; i < pairs.Length; i++) result[i] = pairs[i].overrideClip ?? pairs[i].originalClip;
                return result;
            }
        }

        public AnimationClipPair[] clips
        {
            get
            {
                AnimationClip[] originals = runtimeAnimatorController != null ? runtimeAnimatorController.animationClips : new AnimationClip[0];
                AnimationClipPair[] pairs = new AnimationClipPair[originals.Length];
                for (int i = 0; i < originals.Length; i++)
                {
                    AnimationClip overrideClip;
                    m_Overrides.TryGetValue(originals[i], out overrideClip);
                    pairs[i] = new AnimationClipPair { originalClip = originals[i], overrideClip = overrideClip };
                }
                return pairs;
            }
        }

        public AnimationClip this[string name]
        {
            get
            {
                foreach (AnimationClipPair pair in clips)
                {
                    if (pair.originalClip != null && pair.originalClip.name == name) return pair.overrideClip;
                }
                return null;
            }
            set
            {
                foreach (AnimationClipPair pair in clips)
                {
                    if (pair.originalClip != null && pair.originalClip.name == name) m_Overrides[pair.originalClip] = value;
                }
            }
        }

        public AnimationClip this[AnimationClip clip]
        {
            get
            {
                AnimationClip overrideClip;
                return clip != null && m_Overrides.TryGetValue(clip, out overrideClip) ? overrideClip : null;
            }
            set
            {
                if (clip != null) m_Overrides[clip] = value;
            }
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly int m_Name;
        private readonly float m_NormalizedTime;
        private readonly float m_Length;

        internal AnimatorStateInfo(int nameHash, float normalizedTime, float length)
        {
            m_Name = nameHash;
            m_NormalizedTime = normalizedTime;
            m_Length = length;
        }

        public int shortNameHash { get { return m_Name; } }
        public int fullPathHash { get { return m_Name; } }
        public float normalizedTime { get { return m_NormalizedTime; } }
        public float length { get { return m_Length; } }

        public bool IsName(string name) { return Animator.StringToHash(name) == m_Name; }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<int, object> m_Parameters = new Dictionary<int, object>();
        private readonly HashSet<int> m_Triggers = new HashSet<int>();
        private readonly Dictionary<int, int> m_LayerStates = new Dictionary<int, int>();
        private readonly Dictionary<int, float> m_LayerStateStart = new Dictionary<int, float>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public int layerCount { get { return 1; } }

        public static int StringToHash(string name)
        {
            if (name == null) return 0;
            unchecked
            {
                uint hash = 2166136261;
                foreach (char c in name) hash = (hash ^ c) * 16777619;
                return (int)hash;
            }
        }

        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) { m_Triggers.Add(id); }
        public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
        public void ResetTrigger(int id) { m_Triggers.Remove(id); }
        public void SetFloat(string name, float value) { m_Parameters[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { m_Parameters[id] = value; }
        public float GetFloat(string name) { return GetParameter(StringToHash(name), 0f); }
        public void SetBool(string name, bool value) { m_Parameters[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { m_Parameters[id] = value; }
        public bool GetBool(string name) { return GetParameter(StringToHash(name), false); }
        public void SetInteger(string name, int value) { m_Parameters[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { m_Parameters[id] = value; }
        public int GetInteger(string name) { return GetParameter(StringToHash(name), 0); }

        private T GetParameter<T>(int id, T fallback)
        {
            object value;
            return m_Parameters.TryGetValue(id, out value) && value is T ? (T)value : fallback;
        }

        public void Play(string stateName) { Play(StringToHash(stateName), -1, 0f); }
        public void Play(string stateName, int layer) { Play(StringToHash(stateName), layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
        public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }
        public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, 0f); }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            int l = layer < 0 ? 0 : layer;
            if (stateNameHash != 0) m_LayerStates[l] = stateNameHash;
            m_LayerStateStart[l] = Time.time;
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration) { Play(stateName); }

        public void Rebind()
        {
            m_Parameters.Clear();
            m_Triggers.Clear();
            m_LayerStates.Clear();
            m_LayerStateStart.Clear();
        }

        public void Update(float deltaTime) { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            int state;
            m_LayerStates.TryGetValue(layerIndex, out state);
            float start;
            float normalized = m_LayerStateStart.TryGetValue(layerIndex, out start) ? (Time.time - start) * speed : 0f;
            return new AnimatorStateInfo(state, normalized, 0f);
        }

        public bool IsInTransition(int layerIndex) { return false; }

        public void Stop() { m_LayerStateStart.Clear(); }
    }
}
