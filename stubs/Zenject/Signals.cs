// Stand-in for Zenject: the older Signal<TDerived, ...> classes with Listen, Unlisten and Fire.
using System;
using System.Collections.Generic;

namespace Zenject
{
    public abstract class SignalBase<THandler> where THandler : Delegate
    {
        private readonly List<THandler> _listeners = new List<THandler>();

        public void Listen(THandler listener) => _listeners.Add(listener);

        public void Unlisten(THandler listener) => _listeners.Remove(listener);

        protected void Raise(Action<THandler> call) => Array.ForEach(_listeners.ToArray(), call);
    }

    public abstract class Signal<TDerived> : SignalBase<Action> where TDerived : Signal<TDerived>
    {
        public void Fire() => Raise(listener => listener());
    }

    public abstract class Signal<TDerived, TParam1> : SignalBase<Action<TParam1>> where TDerived : Signal<TDerived, TParam1>
    {
        public void Fire(TParam1 param1) => Raise(listener => listener(param1));
    }

    public abstract class Signal<TDerived, TParam1, TParam2> : SignalBase<Action<TParam1, TParam2>> where TDerived : Signal<TDerived, TParam1, TParam2>
    {
        public void Fire(TParam1 param1, TParam2 param2) => Raise(listener => listener(param1, param2));
    }
}
