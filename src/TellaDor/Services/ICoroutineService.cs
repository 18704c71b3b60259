using System.Collections.Generic;

namespace TellaDor.Services
{
    /// <summary>
    /// Runs coroutines for plain objects. A coroutine yields the time (Time.time) to resume at.
    /// </summary>
    public interface ICoroutineService
    {
        /// <summary>
        /// Starts the coroutine and gives it back as the handle that stops it.
        /// </summary>
        IEnumerator<float> StartCoroutine(object owner, IEnumerator<float> coroutine);

        void StopCoroutine(object owner, IEnumerator<float> coroutine);

        void StopAllCoroutines(object owner);

        /// <summary>
        /// Yielded by a coroutine, makes it wait until the other coroutine has ended.
        /// </summary>
        float WaitUntilDone(object owner, IEnumerator<float> coroutine);
    }
}
