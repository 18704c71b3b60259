using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives a GameObject any number of tags.
/// </summary>
public class MultiTag : MonoBehaviour
{
    public List<string> tags = new List<string>();

    public List<string> Tags => tags;

    public bool ContainsTag(string tag)
    {
        return tags.Contains(tag);
    }

    public void AddTag(string tag)
    {
        tags.Add(tag);
    }
}
