/*
 * Tells whether a game object carries the Replay tag.
 */
using UnityEngine;
public static class GameObjectUtils
{
    public static bool IsReplayObject(GameObject go) => go.CompareTag(Tags.Replay);
}
