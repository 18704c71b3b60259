// Stand-in for UnityEngine: UnityEngine.Events (UnityAction delegates and UnityEvent with runtime listeners and the persistent calls a prefab keeps).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized]
        private readonly List<Delegate> m_Listeners = new List<Delegate>();

        protected void AddDelegate(Delegate listener)
        {
            if (listener != null)
            {
                m_Listeners.Add(listener);
            }
        }

        protected void InvokeAll(Action<Delegate> call)
        {
            foreach (Delegate listener in m_Listeners.ToArray())
            {
                call(listener);
            }
        }

        public void RemoveAllListeners()
        {
            m_Listeners.Clear();
        }

        [SerializeField]
        private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        /// <summary>
        /// A call kept with the event, as a prefab keeps it: its target is the clone's in a clone.
        /// </summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null)
        {
            // Unity's runtime UnityEvent has no public method to add a persistent call; there,
            // persistent calls are set up in the editor and kept with the asset.
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        /// <summary>
        /// Calls each kept call with its own argument, or else with the event's arguments; a call
        /// to a method that takes neither is made with none.
        /// </summary>
        protected void InvokePersistent(params object[] arguments)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                object[] given = call.argument == null ? arguments : new[] { call.argument };
                // A kept call with a null target, or whose method matches neither the given
                // arguments nor an empty parameter list, throws here, while Unity skips a
                // persistent call it cannot resolve.
                System.Reflection.MethodInfo method = Array.Find(call.target.GetType().GetMethods(), m => m.Name == call.methodName && Takes(m, given))
                    ?? call.target.GetType().GetMethod(call.methodName, Type.EmptyTypes);
                try
                {
                    method.Invoke(call.target, method.GetParameters().Length == 0 ? null : given);
                }
                catch (System.Reflection.TargetInvocationException e)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }

        private static bool Takes(System.Reflection.MethodInfo method, object[] arguments)
        {
            System.Reflection.ParameterInfo[] parameters = method.GetParameters();
            return parameters.Length == arguments.Length && Array.TrueForAll(parameters, p => arguments[p.Position] == null || p.ParameterType.IsInstanceOfType(arguments[p.Position]));
        }

        [Serializable]
        private class PersistentCall
        {
            public Object target;
            public string methodName;
            public object argument;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddDelegate(call);

        public void Invoke()
        {
            InvokePersistent();
            InvokeAll(d => ((UnityAction)d)());
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddDelegate(call);

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            InvokeAll(d => ((UnityAction<T0>)d)(arg0));
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => AddDelegate(call);

        public void Invoke(T0 arg0, T1 arg1)
        {
            InvokePersistent(arg0, arg1);
            InvokeAll(d => ((UnityAction<T0, T1>)d)(arg0, arg1));
        }
    }
}
