// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: Unity's messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy…) and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectField;

        public GameObject gameObject
        {
            get { return gameObjectField; }
            internal set { gameObjectField = value; }
        }

        public Transform transform
        {
            get { return gameObjectField.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObjectField.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return transform.FindInChildren<T>();
        }

        // Called when the component's object becomes active in the hierarchy (true) or stops being so (false).
        internal virtual void Activate(bool active)
        {
        }

        internal override void DestroyNow()
        {
            if (!gameObjectField.destroyed && gameObjectField.activeInHierarchy)
                Activate(false);
            gameObjectField.components.Remove(this);
            base.DestroyNow();
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value)
                    return;
                enabledField = value;
                var behaviour = this as MonoBehaviour;
                if (behaviour != null && behaviour.awoken && gameObject.activeInHierarchy)
                {
                    if (value)
                        Engine.Enabled(behaviour);
                    behaviour.Send(value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingOn;
        internal bool finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        // Runs the coroutine on to its next yield, unless what it waits on isn't done.
        internal void Advance()
        {
            var coroutine = waitingOn as Coroutine;
            if (coroutine != null && !coroutine.finished)
                return;
            var www = waitingOn as WWW;
            if (www != null && !www.isDone)
                return;
            waitingOn = null;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                var nested = top.Current as IEnumerator;
                if (nested != null)
                {
                    stack.Push(nested);
                    continue;
                }
                // Any other yielded value, null or not, resumes on the next frame's pass, while
                // Unity honours yield instructions that wait for a time or for the end of the
                // frame.
                waitingOn = top.Current;
                return;
            }
            finished = true;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<string, MethodInfo> Messages = new Dictionary<string, MethodInfo>();
        internal bool awoken;
        internal bool started;
        internal int enabledPass;

        internal override void Activate(bool active)
        {
            if (active)
            {
                if (!awoken)
                {
                    awoken = true;
                    Send("Awake");
                }
                if (enabledField && gameObject.activeInHierarchy)
                {
                    Engine.Enabled(this);
                    Send("OnEnable");
                }
            }
            else
            {
                if (awoken && enabledField)
                    Send("OnDisable");
                Engine.coroutines.RemoveAll(c => c.owner == this);
            }
        }

        internal override void DestroyNow()
        {
            base.DestroyNow();
            if (awoken)
                Send("OnDestroy");
            Engine.coroutines.RemoveAll(c => c.owner == this);
            Engine.behaviours.Remove(this);
        }

        internal bool Send(string message, params object[] args)
        {
            MethodInfo method = Find(GetType(), message, args.Length);
            if (method == null)
                return false;
            try
            {
                method.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Engine.Report(e.InnerException);
            }
            return true;
        }

        static MethodInfo Find(Type type, string message, int arity)
        {
            string key = type.FullName + ":" + message + ":" + arity;
            MethodInfo method;
            if (Messages.TryGetValue(key, out method))
                return method;
            for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == message && m.GetParameters().Length == arity)
                    {
                        method = m;
                        break;
                    }
                }
            }
            Messages[key] = method;
            return method;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Unity refuses to start a coroutine on an inactive object, but this one is queued
            // anyway and runs its first step at once.
            var coroutine = new Coroutine(this, routine);
            Engine.coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.coroutines.RemoveAll(c => c.root == routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.coroutines.Remove(routine);
        }

        public static void print(object message)
        {
            Engine.Log(message == null ? "Null" : message.ToString());
        }
    }
}
