using UnityEngine;

namespace TrainingManager.UI
{
    /// <summary>
    /// The editor's configuration menu: whether saving warns that the exercise was converted from
    /// another product, and whether the exercise's folders exist.
    /// </summary>
    public class TMConfigMenu : MonoBehaviour
    {
        public bool SaveWarning { get; set; }

        public bool FoldersCreated { get; set; }
    }
}
