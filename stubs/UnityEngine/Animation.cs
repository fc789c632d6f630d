// Stand-in for the Unity engine: animation (Animator, clips, controllers). Plays nothing; keeps parameters,
// triggers and the state last played, and runs a controller's state machine: a state is left on a trigger
// or once its length has passed.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        internal struct Transition
        {
            public int From;
            public int To;
            public int Trigger;
            public float ExitTime;
        }

        internal readonly List<Transition> transitions = new List<Transition>();

        public virtual AnimationClip[] animationClips { get; set; } = new AnimationClip[0];

        // The state the animator starts in.
        public string defaultState { get; set; }

        // A transition taken when the trigger is set (trigger null: once exitTime has passed in the state).
        public void AddTransition(string from, string to, string trigger, float exitTime = 0f)
        {
            transitions.Add(new Transition { From = Animator.StringToHash(from), To = Animator.StringToHash(to), Trigger = Animator.StringToHash(trigger), ExitTime = exitTime });
        }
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

        internal AnimatorStateInfo(int nameHash) { m_Name = nameHash; }

        public bool IsName(string name) { return Animator.StringToHash(name) == m_Name; }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<int, object> m_Parameters = new Dictionary<int, object>();
        private readonly HashSet<int> m_Triggers = new HashSet<int>();
        private readonly Dictionary<int, int> m_LayerStates = new Dictionary<int, int>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        /// <summary>
        /// Stored only: Advance measures exit times with unscaled Time.time, where Unity scales
        /// playback by speed.
        /// </summary>
        public float speed { get; set; } = 1f;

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

        public void SetTrigger(string name) { m_Triggers.Add(StringToHash(name)); }
        public void ResetTrigger(string name) { m_Triggers.Remove(StringToHash(name)); }
        /// <summary>
        /// The value is kept, but no transition here reads it; in Unity, parameters feed transition
        /// conditions and blend trees.
        /// </summary>
        public void SetFloat(string name, float value) { m_Parameters[StringToHash(name)] = value; }
        public void Play(string stateName) { Play(StringToHash(stateName), -1, 0f); }
        public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }

        /// <summary>
        /// Layer -1 becomes layer 0, and normalizedTime is ignored: each Play restarts the state's
        /// timer at Time.time, where Unity starts the state at that normalized point.
        /// </summary>
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            if (stateNameHash != 0) m_LayerStates[layer < 0 ? 0 : layer] = stateNameHash;
            m_EnteredAt = Time.time;
        }

        /// <summary>
        /// Does nothing here, so the current state and its timer stay as they were, unlike Unity,
        /// which stops playback.
        /// </summary>
        public void Stop() { }

        /// <summary>
        /// The state machine only advances when layer 0 is queried, unlike Unity, which updates
        /// every animator each frame.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (layerIndex == 0) Advance();
            int state;
            m_LayerStates.TryGetValue(layerIndex, out state);
            return new AnimatorStateInfo(state);
        }

        private float m_EnteredAt;

        // Runs the controller's state machine up to now on the base layer, while the animator is active.
        private void Advance()
        {
            var controller = runtimeAnimatorController;
            if (controller == null || !isActiveAndEnabled) return;
            int state;
            if (!m_LayerStates.TryGetValue(0, out state) && controller.defaultState != null)
            {
                Play(controller.defaultState);
                state = m_LayerStates[0];
            }
            for (int step = 0; step < 16; step++)
            {
                int index = controller.transitions.FindIndex(t => t.From == state && (t.Trigger != 0 ? m_Triggers.Contains(t.Trigger) : Time.time - m_EnteredAt >= t.ExitTime));
                if (index < 0) return;
                var transition = controller.transitions[index];
                m_Triggers.Remove(transition.Trigger);
                state = transition.To;
                Play(state, 0, 0f);
            }
        }
    }
}
