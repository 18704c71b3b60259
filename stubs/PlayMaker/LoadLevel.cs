// Stand-in for PlayMaker: the Load Level action, loading a scene by name in place of the loaded ones, at once or in the background (async), finishing once it is loaded.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace HutongGames.PlayMaker.Actions
{
    [Serializable]
    public class LoadLevel : FsmStateAction
    {
        public FsmString levelName;

        public bool async;

        private AsyncOperation _loading;

        public override void OnEnter()
        {
            if (async)
            {
                _loading = SceneManager.LoadSceneAsync(levelName.Value, LoadSceneMode.Single);
                return;
            }
            SceneManager.LoadScene(levelName.Value, LoadSceneMode.Single);
            Finish();
        }

        public override void OnUpdate()
        {
            if (_loading != null && _loading.isDone)
            {
                _loading = null;
                Finish();
            }
        }
    }
}
