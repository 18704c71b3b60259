// Stand-in for UnityEngine: Coroutine, and the scheduling of coroutines and Invoke calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait
        {
            NextFrame,
            Seconds,
            EndOfFrame,
            FixedUpdate,
            Routine,
            Operation
        }

        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal Wait m_Wait;
        internal int m_Frame;
        internal int m_FixedCount;
        internal double m_Until;
        internal object m_Target;
        internal bool m_Done;

        internal Coroutine()
        {
        }
    }

    internal static class Coroutines
    {
        private static readonly List<Coroutine> s_All = new List<Coroutine>();

        public static void Reset()
        {
            s_All.Clear();
        }

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (owner.m_Destroyed || owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = methodName };
            c.m_Stack.Push(routine);
            s_All.Add(c);
            Advance(c);
            return c;
        }

        public static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_All)
            {
                if (c.m_Owner == (object)owner && !c.m_Done && match(c))
                {
                    c.m_Done = true;
                }
            }
        }

        private static void Advance(Coroutine c)
        {
            while (!c.m_Done)
            {
                if (c.m_Owner.m_Destroyed)
                {
                    c.m_Done = true;
                    return;
                }
                IEnumerator top = c.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, c.m_Owner);
                    c.m_Done = true;
                    return;
                }
                if (c.m_Done)
                {
                    return;
                }
                if (!moved)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0)
                    {
                        c.m_Done = true;
                        ResumeWaiters(c);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    c.m_Stack.Push(nested);
                    continue;
                }
                c.m_Target = current;
                c.m_Frame = Time.frameCount;
                switch (current)
                {
                    case WaitForSeconds w:
                        c.m_Wait = Coroutine.Wait.Seconds;
                        c.m_Until = Time.s_Time + w.m_Seconds;
                        break;
                    case WaitForEndOfFrame _:
                        c.m_Wait = Coroutine.Wait.EndOfFrame;
                        c.m_Frame = EngineLoop.s_Phase == EngineLoop.Phase.Frame ? Time.frameCount : Time.frameCount + 1;
                        break;
                    case WaitForFixedUpdate _:
                        c.m_Wait = Coroutine.Wait.FixedUpdate;
                        c.m_FixedCount = EngineLoop.s_FixedCount;
                        break;
                    case Coroutine _:
                        c.m_Wait = Coroutine.Wait.Routine;
                        break;
                    case AsyncOperation _:
                        c.m_Wait = Coroutine.Wait.Operation;
                        break;
                    default:
                        c.m_Wait = Coroutine.Wait.NextFrame;
                        break;
                }
                return;
            }
        }

        private static void ResumeWaiters(Coroutine finished)
        {
            foreach (Coroutine w in s_All.ToArray())
            {
                if (!w.m_Done && w.m_Wait == Coroutine.Wait.Routine && w.m_Target == finished && Time.frameCount > w.m_Frame)
                {
                    Advance(w);
                }
            }
        }

        private static bool Ready(Coroutine c, Coroutine.Wait phase)
        {
            switch (c.m_Wait)
            {
                case Coroutine.Wait.NextFrame:
                    return phase == Coroutine.Wait.NextFrame && Time.frameCount > c.m_Frame;
                case Coroutine.Wait.Seconds:
                    return phase == Coroutine.Wait.NextFrame && Time.frameCount > c.m_Frame && Time.s_Time >= c.m_Until - 1e-6;
                case Coroutine.Wait.EndOfFrame:
                    return phase == Coroutine.Wait.EndOfFrame && Time.frameCount >= c.m_Frame;
                case Coroutine.Wait.FixedUpdate:
                    return phase == Coroutine.Wait.FixedUpdate && EngineLoop.s_FixedCount > c.m_FixedCount;
                case Coroutine.Wait.Routine:
                    return phase == Coroutine.Wait.NextFrame && (c.m_Target as Coroutine).m_Done;
                case Coroutine.Wait.Operation:
                    return phase == Coroutine.Wait.NextFrame && (c.m_Target as AsyncOperation).isDone;
                default:
                    return false;
            }
        }

        public static void Resume(Coroutine.Wait phase)
        {
            foreach (Coroutine c in s_All.ToArray())
            {
                if (!c.m_Done && Ready(c, phase))
                {
                    Advance(c);
                }
            }
            s_All.RemoveAll(c => c.m_Done);
        }
    }

    internal static class Invokes
    {
        private sealed class Entry
        {
            public MonoBehaviour owner;
            public string method;
            public double time;
            public bool cancelled;
        }

        private static readonly List<Entry> s_Entries = new List<Entry>();

        public static void Reset()
        {
            s_Entries.Clear();
        }

        public static void Add(MonoBehaviour owner, string method, float time)
        {
            s_Entries.Add(new Entry { owner = owner, method = method, time = Time.s_Time + Math.Max(0f, time) });
        }

        public static void Cancel(MonoBehaviour owner, string method)
        {
            foreach (Entry e in s_Entries)
            {
                if (e.owner == (object)owner && (method == null || e.method == method))
                {
                    e.cancelled = true;
                }
            }
        }

        public static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_Entries.Exists(e => !e.cancelled && e.owner == (object)owner && (method == null || e.method == method));
        }

        public static void Run()
        {
            foreach (Entry e in s_Entries.ToArray())
            {
                if (e.cancelled || e.time > Time.s_Time + 1e-6)
                {
                    continue;
                }
                if (e.owner.m_Destroyed)
                {
                    e.cancelled = true;
                    continue;
                }
                e.cancelled = true;
                MethodInfo m = Lifecycle.FindMethod(e.owner.GetType(), e.method, 0);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                    continue;
                }
                Lifecycle.Invoke(e.owner, m, null);
            }
            s_Entries.RemoveAll(e => e.cancelled);
        }
    }
}
