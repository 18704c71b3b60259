/*
 * ScriptableObject that carries a single IsStudent flag as screen data.
 */
using UnityEngine;

namespace TellaDor.HUD.DataObject
{
    public class EmailScreenData : ScriptableObject
    {
        public bool IsStudent;
    }
}
