/*
 * Runs iterator coroutines whose yielded float is the game time to resume at. StartCoroutine steps
 * a routine at once, and Update steps it again in a later frame once that time has passed, until
 * the iterator ends or its owner stops it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Steps every running coroutine once a frame, when the time it yielded has come.
    /// </summary>
    public class CoroutineService : MonoBehaviour, ICoroutineService
    {
        private class Routine
        {
            public object Owner;
            public IEnumerator<float> Enumerator;
            public float ResumeAt;
            public int YieldFrame;
            public IEnumerator<float> WaitingFor;
        }

        private readonly List<Routine> _routines = new List<Routine>();
        /// <summary>
        /// The routines being stepped right now, innermost on top, so WaitUntilDone called inside a
        /// step, even one nested through StartCoroutine, marks the right one.
        /// </summary>
        private readonly Stack<Routine> _stepping = new Stack<Routine>();

        public float WaitUntilDone(object owner, IEnumerator<float> coroutine)
        {
            // Must be called during a step, since Peek throws on an empty stack. The wait lasts
            // while the given iterator is in the running list, so pass one that has been started.
            _stepping.Peek().WaitingFor = coroutine;
            return 0f;
        }

        public IEnumerator<float> StartCoroutine(object owner, IEnumerator<float> coroutine)
        {
            var routine = new Routine { Owner = owner, Enumerator = coroutine };
            _routines.Add(routine);
            Step(routine);
            return coroutine;
        }

        /// <summary>
        /// Stops the coroutine that StartCoroutine gave back, or else the owner's coroutines that
        /// run the same iterator method as the one given.
        /// </summary>
        public void StopCoroutine(object owner, IEnumerator<float> coroutine)
        {
            if (_routines.RemoveAll(r => r.Owner == owner && r.Enumerator == coroutine) == 0)
            {
                _routines.RemoveAll(r => r.Owner == owner && r.Enumerator.GetType() == coroutine.GetType());
            }
        }

        public void StopAllCoroutines(object owner)
        {
            _routines.RemoveAll(r => r.Owner == owner);
        }

        private void Update()
        {
            // Iterates a copy because steps and stops change the list; the Contains check below
            // skips routines stopped earlier in this pass.
            foreach (var routine in _routines.ToArray())
            {
                if (routine.WaitingFor != null && _routines.Exists(r => r.Enumerator == routine.WaitingFor))
                {
                    continue;
                }
                // The frame check keeps a routine from stepping twice in one frame.
                // WaitForTheNextFrame yields 0, so only that check holds it; WaitForSeconds(2) at
                // time 10 yields 12 and waits until then.
                if (_routines.Contains(routine) && Time.frameCount > routine.YieldFrame && Time.time >= routine.ResumeAt)
                {
                    Step(routine);
                }
            }
        }

        private void Step(Routine routine)
        {
            routine.WaitingFor = null;
            _stepping.Push(routine);
            bool running = routine.Enumerator.MoveNext();
            _stepping.Pop();
            if (running)
            {
                routine.ResumeAt = routine.Enumerator.Current;
                routine.YieldFrame = Time.frameCount;
            }
            else
            {
                _routines.Remove(routine);
            }
        }
    }
}
