/*
 * Values a coroutine yields: a resume time, or 0 to resume next frame.
 */
using UnityEngine;

namespace TellaDor.Services
{
    public static class CoroutineUtils
    {
        public static float WaitForSeconds(float seconds)
        {
            return Time.time + seconds;
        }

        public static float WaitForTheNextFrame()
        {
            return 0f;
        }
    }
}
