// Stand-in for UnityEngine: the engine's lifecycle messages (Awake, OnEnable, Start, OnDisable, OnDestroy) and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal enum Message
    {
        Awake,
        OnEnable,
        Start,
        FixedUpdate,
        Update,
        LateUpdate,
        OnDisable,
        OnDestroy
    }

    internal static class Lifecycle
    {
        private static readonly Dictionary<Type, MethodInfo[]> s_Messages = new Dictionary<Type, MethodInfo[]>();
        private static readonly string[] s_Names = Enum.GetNames(typeof(Message));

        public static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition)
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        private static MethodInfo[] MessagesOf(Type type)
        {
            if (!s_Messages.TryGetValue(type, out MethodInfo[] methods))
            {
                methods = new MethodInfo[s_Names.Length];
                for (int i = 0; i < s_Names.Length; i++)
                {
                    methods[i] = FindMethod(type, s_Names[i], 0);
                }
                s_Messages[type] = methods;
            }
            return methods;
        }

        public static bool HasFrameMessages(Component c)
        {
            MethodInfo[] m = MessagesOf(c.GetType());
            return m[(int)Message.Start] != null || m[(int)Message.Update] != null || m[(int)Message.LateUpdate] != null || m[(int)Message.FixedUpdate] != null;
        }

        public static void Send(Object target, Message message)
        {
            MethodInfo method = MessagesOf(target.GetType())[(int)message];
            if (method == null)
            {
                return;
            }
            object result = Invoke(target, method, null);
            if (result is IEnumerator routine && target is MonoBehaviour mb && !mb.m_Destroyed)
            {
                Coroutines.Start(mb, routine, method.Name);
            }
        }

        public static object Invoke(object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target as Object);
            }
            catch (Exception e)
            {
                Debug.LogException(e, target as Object);
            }
            return null;
        }

        public static bool IsLive(GameObject go)
        {
            if (go == null || go.m_Destroying)
            {
                return false;
            }
            SceneData scene = go.RootScene;
            return scene != null && !scene.suspended && go.activeInHierarchy;
        }

        public static void Refresh(GameObject go)
        {
            if (go.m_Destroyed)
            {
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                SyncComponent(c);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                Refresh(child.m_GameObject);
            }
        }

        public static void SyncComponent(Component c)
        {
            if (c.m_Destroyed || c.m_GameObject == null)
            {
                return;
            }
            GameObject go = c.m_GameObject;
            bool live = IsLive(go);
            if (live && !c.m_Awoken)
            {
                c.m_Awoken = true;
                if (HasFrameMessages(c))
                {
                    EngineLoop.Track(c);
                }
                Send(c, Message.Awake);
                if (c.m_Destroyed || !IsLive(go))
                {
                    return;
                }
            }
            bool shouldEnable = live && c.IsEnabledFlag;
            if (shouldEnable && !c.m_EnabledCalled)
            {
                c.m_EnabledCalled = true;
                Send(c, Message.OnEnable);
            }
            else if (!shouldEnable && c.m_EnabledCalled)
            {
                c.m_EnabledCalled = false;
                Send(c, Message.OnDisable);
            }
            if (c is MonoBehaviour mb && !go.activeInHierarchy)
            {
                Coroutines.Stop(mb, r => true);
            }
        }

        public static void AwakeScriptable(ScriptableObject so)
        {
            Send(so, Message.Awake);
            Send(so, Message.OnEnable);
        }

        /// <summary>
        /// Teardown happens at once, as with Unity's DestroyImmediate, rather than at the end of
        /// the frame as with Unity's Destroy.
        /// </summary>
        public static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    return;
                }
                DestroyComponent(c);
                c.m_GameObject?.m_Components.Remove(c);
            }
            else
            {
                if (obj is ScriptableObject)
                {
                    Send(obj, Message.OnDisable);
                    Send(obj, Message.OnDestroy);
                }
                obj.MarkDestroyed();
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed)
            {
                return;
            }
            if (c.m_EnabledCalled)
            {
                c.m_EnabledCalled = false;
                Send(c, Message.OnDisable);
            }
            if (c.m_Awoken)
            {
                Send(c, Message.OnDestroy);
            }
            if (c is MonoBehaviour mb)
            {
                Coroutines.Stop(mb, r => true);
                Invokes.Cancel(mb, null);
            }
            c.MarkDestroyed();
        }

        private static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroyed || go.m_Destroying)
            {
                return;
            }
            List<GameObject> tree = new List<GameObject>();
            CollectTree(go.m_Transform, tree);
            foreach (GameObject g in tree)
            {
                g.m_Destroying = true;
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (c.m_EnabledCalled)
                    {
                        c.m_EnabledCalled = false;
                        Send(c, Message.OnDisable);
                    }
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    DestroyComponent(c);
                }
            }
            go.m_Transform.Detach(go.m_Scene);
            foreach (GameObject g in tree)
            {
                g.MarkDestroyed();
            }
        }

        private static void CollectTree(Transform t, List<GameObject> into)
        {
            into.Add(t.m_GameObject);
            foreach (Transform child in t.m_Children)
            {
                CollectTree(child, into);
            }
        }
    }
}
