using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TellaDor.Services
{
    /// <summary>
    /// Loads the scenes of a scenery additively and reports each one when it is in.
    /// </summary>
    public class GlobalSceneryService : IGlobalSceneryService
    {
        public LoadFromSource LoadSceneFrom
        {
            get { return LoadFromSource.Bundle; }
        }

        public event Action<string> OnSceneryLoaded;

        public void LoadSceneAdditive(string scene)
        {
            var operation = SceneManager.LoadSceneAsync(scene, LoadSceneMode.Additive);
            operation.completed += _ =>
            {
                Debug.Log("Scene loaded: " + scene);
                OnSceneryLoaded?.Invoke(scene);
            };
        }
    }
}
