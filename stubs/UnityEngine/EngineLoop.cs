// Stand-in for UnityEngine: the frame loop that the engine runs (stand-in only; driven by the host and tests).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal enum Phase
        {
            Idle,
            Frame,
            EndOfFrame
        }

        private struct PendingDestroy
        {
            public Object target;
            public double time;
        }

        internal static Phase s_Phase;
        internal static int s_FixedCount;
        private static readonly List<Component> s_Tracked = new List<Component>();
        private static readonly List<PendingDestroy> s_PendingDestroys = new List<PendingDestroy>();

        public static event Action FrameStarted;

        public static event Action Resetting;

        public static float FrameDeltaTime { get; set; } = 0.02f;

        public static bool QuitRequested { get; internal set; }

        public static int ExitCode { get; internal set; }

        internal static void Track(Component c)
        {
            s_Tracked.Add(c);
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            s_PendingDestroys.Add(new PendingDestroy { target = target, time = Time.s_Time + Math.Max(0f, delay) });
        }

        /// <summary>
        /// Each frame here moves time on by FrameDeltaTime (0.02 seconds unless set) and not by the
        /// measured time between frames as in Unity, even when KeepFrameRate sleeps to hold a
        /// target rate.
        /// </summary>
        public static void Step() => Step(FrameDeltaTime);

        private static readonly System.Diagnostics.Stopwatch s_Clock = System.Diagnostics.Stopwatch.StartNew();
        private static double s_NextFrameAt;

        /// <summary>
        /// With a target frame rate set (Application.targetFrameRate), frames keep to the clock:
        /// a frame waits for its time.
        /// </summary>
        private static void KeepFrameRate()
        {
            if (Application.targetFrameRate <= 0)
            {
                return;
            }
            double now = s_Clock.Elapsed.TotalSeconds;
            s_NextFrameAt = Math.Max(s_NextFrameAt, now - 1.0) + 1.0 / Application.targetFrameRate;
            if (s_NextFrameAt > now)
            {
                System.Threading.Thread.Sleep(TimeSpan.FromSeconds(s_NextFrameAt - now));
            }
        }

        public static void Step(float unscaledDeltaTime)
        {
            KeepFrameRate();
            Time.Advance(unscaledDeltaTime);
            s_Phase = Phase.Frame;
            try
            {
                Raise(FrameStarted);
                SceneManager.ProcessPending();
                StartPending();
                RunFixedSteps();
                RunPass(Message.Update);
                Invokes.Run();
                Coroutines.Resume(Coroutine.Wait.NextFrame);
                RunPass(Message.LateUpdate);
                s_Phase = Phase.EndOfFrame;
                Coroutines.Resume(Coroutine.Wait.EndOfFrame);
                ProcessDestroys();
                Input.EndFrame();
                s_Tracked.RemoveAll(c => c.m_Destroyed);
            }
            finally
            {
                Time.s_InFixedStep = false;
                s_Phase = Phase.Idle;
            }
        }

        private static void Raise(Action handlers)
        {
            try
            {
                handlers?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static void StartPending()
        {
            for (int i = 0; i < s_Tracked.Count; i++)
            {
                Component c = s_Tracked[i];
                if (!c.m_Started && c.m_EnabledCalled && !c.m_Destroyed)
                {
                    c.m_Started = true;
                    Lifecycle.Send(c, Message.Start);
                }
            }
        }

        private static void RunFixedSteps()
        {
            double step = Time.fixedDeltaTime;
            while (Time.s_FixedTime + step <= Time.s_Time + 1e-7)
            {
                Time.s_FixedTime += step;
                Time.s_InFixedStep = true;
                try
                {
                    RunPass(Message.FixedUpdate);
                    Physics.Simulate();
                    s_FixedCount++;
                    Coroutines.Resume(Coroutine.Wait.FixedUpdate);
                }
                finally
                {
                    Time.s_InFixedStep = false;
                }
            }
        }

        private static void RunPass(Message message)
        {
            foreach (Component c in s_Tracked.ToArray())
            {
                if (c.m_Started && c.m_EnabledCalled && !c.m_Destroyed)
                {
                    Lifecycle.Send(c, message);
                }
            }
        }

        private static void ProcessDestroys()
        {
            for (int guard = 0; guard < 100 && s_PendingDestroys.Count > 0; guard++)
            {
                List<PendingDestroy> due = s_PendingDestroys.FindAll(p => p.time <= Time.s_Time + 1e-6);
                if (due.Count == 0)
                {
                    return;
                }
                s_PendingDestroys.RemoveAll(p => p.time <= Time.s_Time + 1e-6);
                foreach (PendingDestroy p in due)
                {
                    if (p.target)
                    {
                        Lifecycle.DestroyNow(p.target);
                    }
                }
            }
        }

        public static void Reset()
        {
            foreach (Object o in new List<Object>(Object.s_Registry.Values))
            {
                o.m_Destroyed = true;
            }
            Object.s_Registry.Clear();
            s_Tracked.Clear();
            s_PendingDestroys.Clear();
            s_FixedCount = 0;
            s_Phase = Phase.Idle;
            FrameStarted = null;
            FrameDeltaTime = 0.02f;
            QuitRequested = false;
            ExitCode = 0;
            Time.Reset();
            Coroutines.Reset();
            Invokes.Reset();
            Resources.Reset();
            SceneManager.Reset();
            Input.Reset();
            Application.Reset();
            Raise(Resetting);
        }
    }
}
