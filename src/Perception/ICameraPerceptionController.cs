using System;

namespace Perception
{
    /// <summary>
    /// What the camera senses: whether it is under a ceiling.
    /// </summary>
    public interface ICameraPerceptionController
    {
        event Action<bool> OnCeilingChanged;

        bool IsRoofed { get; }
    }
}
