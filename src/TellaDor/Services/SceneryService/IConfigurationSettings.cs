/*
 * Reads and writes ScriptableObject settings keyed by type, generically or by Type.
 */
using System;
using UnityEngine;

namespace TellaDor.Services.SceneryService
{
    public interface IConfigurationSettings
    {
        T GetSetting<T>() where T : ScriptableObject;

        ScriptableObject GetSetting(Type type);

        void SetSetting<T>(T setting) where T : ScriptableObject;
    }
}
