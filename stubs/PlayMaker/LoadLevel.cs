// Stand-in for PlayMaker: the Load Level action, loading a scene by name.
using System;
using UnityEngine.SceneManagement;

namespace HutongGames.PlayMaker.Actions
{
    [Serializable]
    public class LoadLevel : FsmStateAction
    {
        public FsmString levelName;

        public bool additive;

        public FsmEvent loadedEvent;

        public override void OnEnter()
        {
            SceneManager.LoadScene(levelName.Value, additive ? LoadSceneMode.Additive : LoadSceneMode.Single);
            Fsm.Event(loadedEvent);
            Finish();
        }
    }
}
