// Stand-in for PlayMaker: FSMs with states, actions, events and transitions, and the PlayMakerFSM component that runs them.
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public class FsmEvent
    {
        public FsmEvent(string name)
        {
            Name = name;
        }

        [field: SerializeField]
        public string Name { get; private set; }
    }

    [Serializable]
    public abstract class NamedVariable
    {
        [field: SerializeField]
        public string Name { get; set; }
    }

    [Serializable]
    public class FsmBool : NamedVariable
    {
        [field: SerializeField]
        public bool Value { get; set; }
    }

    [Serializable]
    public class FsmFloat : NamedVariable
    {
        [field: SerializeField]
        public float Value { get; set; }

        public static implicit operator FsmFloat(float value)
        {
            return new FsmFloat { Value = value };
        }
    }

    [Serializable]
    public class FsmString : NamedVariable
    {
        [field: SerializeField]
        public string Value { get; set; }
    }

    [Serializable]
    public class FsmObject : NamedVariable
    {
        [field: SerializeField]
        public UnityEngine.Object Value { get; set; }
    }

    public enum UIHint
    {
        Variable,
        FsmString,
        FsmObject,
        FsmBool,
        FsmEvent
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class UIHintAttribute : Attribute
    {
        public UIHintAttribute(UIHint hint)
        {
        }
    }

    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string text)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActionCategoryAttribute : Attribute
    {
        public ActionCategoryAttribute(string category)
        {
        }
    }

    [Serializable]
    public abstract class FsmStateAction
    {
        [field: SerializeField]
        public Fsm Fsm { get; internal set; }

        public GameObject Owner => Fsm.Owner;

        public bool Finished { get; internal set; }

        public virtual void Awake()
        {
        }

        public virtual void OnEnter()
        {
        }

        public virtual void OnUpdate()
        {
        }

        public virtual void OnExit()
        {
        }

        public void Finish()
        {
            Finished = true;
        }
    }

    [Serializable]
    public class FsmState
    {
        public FsmState(string name, params FsmStateAction[] actions)
        {
            Name = name;
            Actions = actions;
        }

        [field: SerializeField]
        public string Name { get; private set; }

        [field: SerializeField]
        public FsmStateAction[] Actions { get; private set; }

        [field: SerializeField]
        public List<FsmTransition> Transitions { get; private set; } = new List<FsmTransition>();

        public FsmState To(string eventName, string stateName)
        {
            Transitions.Add(new FsmTransition { EventName = eventName, ToState = stateName });
            return this;
        }
    }

    /// <summary>
    /// A state's transition: the name of the event and the name of the state it leads to.
    /// </summary>
    [Serializable]
    public class FsmTransition
    {
        public string EventName;

        public string ToState;
    }

    /// <summary>
    /// Runs one state at a time: an event with a transition from the active state exits it and
    /// enters the target; when every action of a state has finished, FINISHED is sent once.
    /// </summary>
    [Serializable]
    public class Fsm
    {
        public const string FinishedEvent = "FINISHED";
        private bool _finishedSent;

        public Fsm(string name, params FsmState[] states)
        {
            Name = name;
            States = states;
            foreach (FsmState state in states)
            {
                foreach (FsmStateAction action in state.Actions)
                {
                    action.Fsm = this;
                }
            }
        }

        [field: SerializeField]
        public string Name { get; private set; }

        public GameObject Owner { get; internal set; }

        [field: SerializeField]
        public FsmState[] States { get; private set; }

        public FsmState ActiveState { get; private set; }

        public void Start()
        {
            // The first state of the array is entered; PlayMaker enters the FSM's chosen start
            // state, which need not be first.
            Enter(States[0]);
        }

        public void Event(FsmEvent fsmEvent)
        {
            if (fsmEvent != null)
            {
                Event(fsmEvent.Name);
            }
        }

        public void Event(string eventName)
        {
            // Only the active state's own transitions are searched, the last one with the event's
            // name winning, and an unmatched event is dropped; PlayMaker also checks global
            // transitions, which this FSM has none of.
            FsmTransition transition = ActiveState?.Transitions.FindLast(t => t.EventName == eventName);
            if (transition == null)
            {
                return;
            }
            foreach (FsmStateAction action in ActiveState.Actions)
            {
                action.OnExit();
            }
            Enter(Array.Find(States, s => s.Name == transition.ToState));
        }

        internal void Update()
        {
            FsmState state = ActiveState;
            foreach (FsmStateAction action in state.Actions)
            {
                if (!action.Finished)
                {
                    action.OnUpdate();
                }
                if (ActiveState != state)
                {
                    return;
                }
            }
            CheckFinished();
        }

        private void Enter(FsmState state)
        {
            Debug.Log("[FSM " + Name + "] " + state.Name);
            ActiveState = state;
            _finishedSent = false;
            Array.ForEach(state.Actions, a => a.Finished = false);
            foreach (FsmStateAction action in state.Actions)
            {
                action.OnEnter();
                if (ActiveState != state)
                {
                    return;
                }
            }
            CheckFinished();
        }

        private void CheckFinished()
        {
            if (!_finishedSent && Array.TrueForAll(ActiveState.Actions, a => a.Finished))
            {
                _finishedSent = true;
                Event(FinishedEvent);
            }
        }
    }
}

public class PlayMakerFSM : MonoBehaviour
{
    [field: SerializeField]
    public Fsm Fsm { get; set; }

    public string FsmName => Fsm.Name;

    public void SendEvent(string eventName)
    {
        Fsm.Event(eventName);
    }

    private void Start()
    {
        Fsm.Owner = gameObject;
        foreach (FsmState state in Fsm.States)
        {
            foreach (FsmStateAction action in state.Actions)
            {
                action.Awake();
            }
        }
        Fsm.Start();
    }

    private void Update()
    {
        Fsm.Update();
    }
}
