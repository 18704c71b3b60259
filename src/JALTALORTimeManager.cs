using UnityEngine;

/// <summary>
/// The exercise clock: the time since the exercise scene started, shown as minutes and seconds.
/// </summary>
public class JALTALORTimeManager : MonoBehaviour
{
    private float elapsed;

    public void Update()
    {
        elapsed += Time.deltaTime;
    }

    public string GetFormattedCurrentTime()
    {
        int seconds = (int)elapsed;
        return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
    }
}
