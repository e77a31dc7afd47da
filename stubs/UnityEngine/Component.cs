// Stand-in for Unity's engine (UnityEngine): Component, Behaviour and MonoBehaviour, with
// Invoke by name and coroutines run by the stand-in's frame loop.
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Components pass their name, tag and lookups to their GameObject. Setting enabled on a
    /// Behaviour has the engine resend activation messages, and MonoBehaviour hands coroutines and
    /// named invokes to the Engine loop.
    /// </summary>
    public class Component : Object
    {
        [NonSerialized] internal GameObject gameObjectValue;
        [NonSerialized] internal long serial;

        public GameObject gameObject => gameObjectValue;
        public Transform transform => gameObjectValue.transform;

        public override string name
        {
            get => gameObjectValue.name;
            set => gameObjectValue.name = value;
        }

        public string tag
        {
            get => gameObjectValue.tag;
            set => gameObjectValue.tag = value;
        }

        public bool CompareTag(string t) => gameObjectValue.CompareTag(t);
        public T GetComponent<T>() => gameObjectValue.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => gameObjectValue.TryGetComponent(out component);
        public T[] GetComponents<T>() => gameObjectValue.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObjectValue.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => gameObjectValue.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => gameObjectValue.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObjectValue.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObjectValue.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        private bool enabledValue = true;

        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                Engine.Sync(this);
            }
        }

    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool enableSent;
        [NonSerialized] internal bool started;
        [NonSerialized] internal bool startQueued;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutine(this, routine);

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.AddInvoke(this, methodName, time, repeatRate);

        public void CancelInvoke() => Engine.CancelInvoke(this);
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        /// <summary>
        /// Unity's WaitForSecondsRealtime is a CustomYieldInstruction, while this one derives from
        /// nothing and the engine loop recognises it by its type.
        /// </summary>
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
        internal object waitingFor;
        internal double resumeAt;
        internal long yieldFrame;
        internal bool done;
    }
}
