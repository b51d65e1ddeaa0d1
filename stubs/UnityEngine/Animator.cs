// Part of the stand-in for the Unity engine: Animator with parameters and a plain controller of
// states (built with the stand-in's own AddState), StateMachineBehaviour, and the legacy
// Animation, AnimationClip and AnimationCurve.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AvatarIKGoal
    {
        LeftFoot = 0,
        RightFoot = 1,
        LeftHand = 2,
        RightHand = 3,
    }

    public struct AnimatorStateInfo
    {
        public int tagHash { get; internal set; }
        public int fullPathHash { get; internal set; }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>
    /// One layer of states. The first added state is the default. A set trigger whose name is a
    /// state leads there (the trigger is consumed); after its length a state other than the default
    /// goes back to the default. Leaving a state takes one frame in transition: OnStateUpdate sees
    /// IsInTransition(0) true with that state still current, the next frame OnStateExit runs on it
    /// and OnStateEnter on the next.
    /// </summary>
    public class Animator : Behaviour
    {
        sealed class State
        {
            public string name, tag;
            public float length;
            public StateMachineBehaviour[] behaviours;

            public AnimatorStateInfo Info => new AnimatorStateInfo { tagHash = StringToHash(tag), fullPathHash = StringToHash(name) };
        }

        [NonSerialized] List<State> states = new List<State>();
        [NonSerialized] State current, next;
        [NonSerialized] float timeInState;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly HashSet<string> triggers = new HashSet<string>();

        public bool applyRootMotion { get; set; }

        /// <summary>The stand-in's own: adds a state; the first one added is the default state.</summary>
        public void AddState(string name, string tag, float length, params StateMachineBehaviour[] behaviours)
        {
            states.Add(new State { name = name, tag = tag, length = length, behaviours = behaviours });
        }

        /// <summary>Own copies of the states and their behaviours, for Instantiate.</summary>
        internal void CopyStates(Animator source)
        {
            states = source.states.Select(s => new State
            {
                name = s.name,
                tag = s.tag,
                length = s.length,
                behaviours = s.behaviours.Select(b =>
                {
                    var copy = (StateMachineBehaviour)Activator.CreateInstance(b.GetType(), true);
                    CopyFields(b, copy, b.GetType(), new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
                    copy.name = b.name;
                    return copy;
                }).ToArray(),
            }).ToList();
        }

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
        public void SetTrigger(string name) { triggers.Add(name); }
        /// <summary>As in Unity, a bool parameter of the name is reset as well.</summary>
        public void ResetTrigger(string name) { triggers.Remove(name); bools.Remove(name); }

        /// <summary>Goes to the state at once (exit and enter, no transition).</summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            State target = states.Find(s => s.name == stateName);
            if (target == null) { return; }
            next = null;
            if (current != null) { Call(current, (b, i) => b.OnStateExit(this, i, 0)); }
            current = target;
            timeInState = normalizedTime * target.length;
            Call(current, (b, i) => b.OnStateEnter(this, i, 0));
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => current?.Info ?? default;

        public bool IsInTransition(int layerIndex) => next != null;

        /// <summary>Unity's hash: the CRC-32 of the name.</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) { crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1; }
            }
            return (int)~crc;
        }

        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { }
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { }
        public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight) { }
        public void SetLookAtPosition(Vector3 lookAtPosition) { }

        /// <summary>The frame step: states and transitions, then OnAnimatorIK on the object's scripts.</summary>
        internal void Step()
        {
            if (states.Count > 0)
            {
                if (current == null)
                {
                    current = states[0];
                    Call(current, (b, i) => b.OnStateEnter(this, i, 0));
                }
                else if (next != null)
                {
                    Call(current, (b, i) => b.OnStateExit(this, i, 0));
                    current = next;
                    next = null;
                    timeInState = 0f;
                    Call(current, (b, i) => b.OnStateEnter(this, i, 0));
                }
                else
                {
                    timeInState += Time.deltaTime;
                    string trigger = triggers.FirstOrDefault(t => states.Any(s => s.name == t));
                    if (trigger != null)
                    {
                        triggers.Remove(trigger);
                        next = states.Find(s => s.name == trigger);
                    }
                    else if (current != states[0] && timeInState >= current.length)
                    {
                        next = states[0];
                    }
                    Call(current, (b, i) => b.OnStateUpdate(this, i, 0));
                }
            }
            Host.SendToObject(gameObject, "OnAnimatorIK", 0);
        }

        void Call(State state, Action<StateMachineBehaviour, AnimatorStateInfo> callback)
        {
            foreach (StateMachineBehaviour b in state.behaviours)
            {
                try
                {
                    callback(b, state.Info);
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
        }
    }

    /// <summary>The legacy animation component: holds its clip and plays nothing.</summary>
    public sealed class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> animationStates = new Dictionary<string, AnimationState>();

        public AnimationClip clip { get; set; }

        public AnimationState this[string name]
        {
            get
            {
                if (!animationStates.TryGetValue(name, out AnimationState state)) { animationStates[name] = state = new AnimationState(); }
                return state;
            }
        }

        public bool Play() => clip != null;
    }

    public class AnimationState
    {
        public float speed { get; set; } = 1f;
        public float time { get; set; }
    }

    public class AnimationClip : Object
    {
        /// <summary>Settable: the stand-in's own.</summary>
        public float length { get; set; }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time { get; set; }
        public float value { get; set; }

        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    /// <summary>Linear between its keys, constant beyond them.</summary>
    [Serializable]
    public class AnimationCurve
    {
        Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));

        public float Evaluate(float time)
        {
            if (keys.Length == 0) { return 0f; }
            if (time <= keys[0].time) { return keys[0].value; }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return b.time == a.time ? b.value : a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            }
            return keys[keys.Length - 1].value;
        }
    }
}
