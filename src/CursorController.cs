using UnityEngine;

/// <summary>
/// The editor's cursor, showing when the program is busy loading.
/// </summary>
public class CursorController : MonoBehaviour
{
    public bool IsLoading { get; private set; }

    public void loading()
    {
        IsLoading = true;
        Debug.Log("Cursor: loading");
    }

    public void loaded()
    {
        IsLoading = false;
        Debug.Log("Cursor: loaded");
    }
}
