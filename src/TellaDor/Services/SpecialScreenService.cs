/*
 * Tracks which special screens are shown and where, one rectangle per id.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services
{
    public class SpecialScreenService : ISpecialScreenService
    {
        public Dictionary<SpecialScreenID, Rect> Shown { get; } = new Dictionary<SpecialScreenID, Rect>();

        public void ShowScreen(SpecialScreenID id, int x, int y, int width, int height)
        {
            // Assignment rather than Add, so showing a screen already shown moves it instead of
            // throwing.
            Shown[id] = new Rect(x, y, width, height);
            Debug.Log($"Special screen {id} shown at {x},{y} {width}x{height}");
        }

        public void HideScreen(SpecialScreenID id)
        {
            // Hiding a screen that is not shown does nothing.
            Shown.Remove(id);
        }
    }
}
