// Stand-in for PlayMaker: the Load Level action, loading a scene by name, at once or in the background (async), sending its loaded event once it is loaded.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace HutongGames.PlayMaker.Actions
{
    [Serializable]
    public class LoadLevel : FsmStateAction
    {
        public FsmString levelName;

        public bool additive;

        public bool async;

        public FsmEvent loadedEvent;

        private AsyncOperation _loading;

        public override void OnEnter()
        {
            if (async)
            {
                _loading = SceneManager.LoadSceneAsync(levelName.Value, additive ? LoadSceneMode.Additive : LoadSceneMode.Single);
                return;
            }
            SceneManager.LoadScene(levelName.Value, additive ? LoadSceneMode.Additive : LoadSceneMode.Single);
            Fsm.Event(loadedEvent);
            Finish();
        }

        public override void OnUpdate()
        {
            if (_loading != null && _loading.isDone)
            {
                _loading = null;
                Fsm.Event(loadedEvent);
                Finish();
            }
        }
    }
}
