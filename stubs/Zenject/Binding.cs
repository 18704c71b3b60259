// Stand-in for Zenject: a binding and its fluent binder.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    internal enum SourceTypes
    {
        New,
        Instance,
        Prefab,
        PrefabResource,
        NewGameObject,
        Factory
    }

    internal enum ScopeTypes
    {
        Transient,
        Cached,
        Single
    }

    internal class BindInfo
    {
        public readonly Type[] Contracts;
        public Type Concrete;
        public object Id;
        public Type[] When;
        public SourceTypes Source;
        public object Arg;
        public ScopeTypes Scope;
        public bool NonLazy;
        public BindInfo Value;

        public BindInfo(params Type[] contracts)
        {
            Contracts = contracts;
        }

        public bool Matches(Type contract, object id, Type target)
        {
            return Contracts.Contains(contract) && Equals(Id, id) && (When == null || target != null && When.Any(w => w.IsAssignableFrom(target)));
        }
    }

    /// <summary>
    /// Every method returns this same binder, so calls chain in any order and a later To or From
    /// call overwrites an earlier one; Zenject returns narrower binder types that fix the order.
    /// </summary>
    public class ConcreteBinder
    {
        private readonly BindInfo _info;
        private readonly BindInfo _source;

        internal ConcreteBinder(BindInfo info, BindInfo source)
        {
            _info = info;
            _source = source;
        }

        private ConcreteBinder From(SourceTypes source, object arg = null)
        {
            _source.Source = source;
            _source.Arg = arg;
            return this;
        }

        private ConcreteBinder Set(Action<BindInfo> change, bool onSource = false)
        {
            change(onSource ? _source : _info);
            return this;
        }

        public ConcreteBinder To<TConcrete>() => To(typeof(TConcrete));
        public ConcreteBinder To(Type concrete) => Set(b => b.Concrete = concrete, true);
        public ConcreteBinder FromInstance(object instance) => From(SourceTypes.Instance, instance);
        public ConcreteBinder FromPrefab(Object prefab) => From(SourceTypes.Prefab, prefab);
        public ConcreteBinder FromComponentInNewPrefabResource(string path) => From(SourceTypes.PrefabResource, path);
        public ConcreteBinder FromNewComponentOnNewGameObject() => From(SourceTypes.NewGameObject);
        public ConcreteBinder FromFactory<TFactory>() => From(SourceTypes.Factory, typeof(TFactory));
        public ConcreteBinder AsSingle() => Set(b => b.Scope = ScopeTypes.Single);
        public ConcreteBinder AsCached() => Set(b => b.Scope = ScopeTypes.Cached);
        public ConcreteBinder WithId(object id) => Set(b => b.Id = id);
        public ConcreteBinder WhenInjectedInto<T>() => WhenInjectedInto(typeof(T));
        public ConcreteBinder WhenInjectedInto(params Type[] targets) => Set(b => b.When = targets);
        public ConcreteBinder NonLazy() => Set(b => b.NonLazy = true);
    }
}
