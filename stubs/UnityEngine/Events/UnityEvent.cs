// Stand-in for UnityEngine.Events: a list of listeners that Invoke calls in order (the host invokes a Button's onClick).
// The calls a prefab sets up (a method of a component, with one argument) go with each copy of the prefab.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> _listeners = new List<UnityAction>();
        readonly List<KeyValuePair<Object, string>> _persistent = new List<KeyValuePair<Object, string>>();

        public void AddListener(UnityAction call)
        {
            _listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (var call in _persistent.ToArray())
            {
                string method = call.Value.Substring(0, call.Value.IndexOf('('));
                string arg = call.Value.Substring(method.Length + 1).TrimEnd(')');
                // GetMethod by name alone throws for an overloaded method, whereas Unity picks the
                // overload by the call's stored argument type.
                MethodInfo info = call.Key.GetType().GetMethod(method);
                info.Invoke(call.Key, info.GetParameters().Length == 0 ? null : new object[] { Convert.ChangeType(arg, info.GetParameters()[0].ParameterType) });
            }
            foreach (var call in _listeners.ToArray())
                call();
        }

        // A call set up in a prefab: "Method(arg)" on the target.
        internal void AddPersistent(Object target, string call)
        {
            _persistent.Add(new KeyValuePair<Object, string>(target, call));
        }

        internal UnityEvent Clone(Func<Object, Object> repoint)
        {
            var copy = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (var call in _persistent)
                copy._persistent.Add(new KeyValuePair<Object, string>(repoint(call.Key), call.Value));
            return copy;
        }
    }
}
