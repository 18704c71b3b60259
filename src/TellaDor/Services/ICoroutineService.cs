using System.Collections.Generic;

namespace TellaDor.Services
{
    /// <summary>
    /// Runs coroutines for plain objects. A coroutine yields the time (Time.time) to resume at.
    /// </summary>
    public interface ICoroutineService
    {
        void StartCoroutine(object owner, IEnumerator<float> coroutine);

        void StopCoroutine(object owner, IEnumerator<float> coroutine);

        void StopAllCoroutines(object owner);
    }
}
