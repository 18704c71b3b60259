// Stand-in for Zenject: DiContainer, which binds, resolves, instantiates and injects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    internal class InjectArgs : List<(Type Type, object Value)>
    {
        public InjectArgs(IEnumerable<(Type, object)> items = null)
        {
            AddRange(items ?? Enumerable.Empty<(Type, object)>());
        }

        /// <summary>
        /// A null extra arg gets type object here, so it can only fill a parameter or member of
        /// type object. Zenject instead rejects null values in an argument list, because it cannot
        /// tell their type.
        /// </summary>
        public static InjectArgs Of(IEnumerable<object> values) => new InjectArgs(values?.Select(v => (v?.GetType() ?? typeof(object), v)));

        public bool Take(Type type, out object value)
        {
            int index = FindIndex(a => type.IsAssignableFrom(a.Type));
            value = index < 0 ? null : this[index].Value;
            if (index >= 0)
            {
                RemoveAt(index);
            }
            return index >= 0;
        }
    }

    public class DiContainer
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private readonly List<BindInfo> _bindings = new List<BindInfo>();
        private readonly Dictionary<object, object> _cache = new Dictionary<object, object>();
        private readonly HashSet<object> _creating = new HashSet<object>();

        public DiContainer(DiContainer parentContainer = null)
        {
            ParentContainer = parentContainer;
            BindInstance(this);
        }

        public DiContainer ParentContainer { get; }

        internal Transform DefaultParent { get; set; }

        public DiContainer CreateSubContainer() => new DiContainer(this);

        public ConcreteBinder Bind<TContract>() => Bind(typeof(TContract));
        public ConcreteBinder Bind(params Type[] contracts) => Add(new BindInfo(contracts));
        public ConcreteBinder BindInstance<TInstance>(TInstance instance) => Bind<TInstance>().FromInstance(instance);
        public ConcreteBinder BindInterfacesTo<TConcrete>() => Bind(typeof(TConcrete).GetInterfaces()).To<TConcrete>();
        public ConcreteBinder BindInterfacesAndSelfTo<TConcrete>() => Bind(typeof(TConcrete).GetInterfaces().Append(typeof(TConcrete)).ToArray()).To<TConcrete>();
        public ConcreteBinder BindAllInterfaces<TConcrete>() => BindInterfacesTo<TConcrete>();
        public ConcreteBinder DeclareSignal<TSignal>() => Bind<TSignal>().AsCached();
        public ConcreteBinder BindFactory<TValue, TFactory>() where TFactory : PlaceholderFactoryBase => BindFactory(typeof(TFactory), typeof(TFactory), typeof(TValue));
        public ConcreteBinder BindIFactory<TParam1, TParam2, TValue>() => BindFactory(typeof(IFactory<TParam1, TParam2, TValue>), typeof(PlaceholderFactory<TParam1, TParam2, TValue>), typeof(TValue));

        public T Resolve<T>() => (T)Resolve(typeof(T));
        public object Resolve(Type type) => ResolveId(type, null);
        public object ResolveId(Type type, object id) => TryGet(type, id, null, null, out var value) ? value : throw Missing(type, id, null);

        /// <summary>
        /// In this stub, extra args that no [Inject] member or method parameter takes are dropped
        /// without error. Zenject throws when it is passed unnecessary parameters.
        /// </summary>
        public void Inject(object injectable, params object[] extraArgs) => InjectMembers(injectable, InjectArgs.Of(extraArgs));
        public TComponent InstantiateComponent<TComponent>(GameObject gameObject, params object[] extraArgs) where TComponent : Component => (TComponent)InstantiateComponent(typeof(TComponent), gameObject, extraArgs);
        public Component InstantiateComponent(Type componentType, GameObject gameObject, params object[] extraArgs) => AddComponent(componentType, gameObject, InjectArgs.Of(extraArgs), null);
        public GameObject InstantiatePrefab(Object prefab, Transform parentTransform = null) => NewPrefab(prefab, parentTransform, null, null);
        public GameObject InstantiatePrefabResource(string resourcePath, Transform parentTransform = null) => NewPrefab(Load(resourcePath), parentTransform, null, null);
        public T InstantiatePrefabForComponent<T>(Object prefab, Transform parentTransform = null) => (T)ComponentOf(InstantiatePrefab(prefab, parentTransform), typeof(T));

        public void InjectGameObject(GameObject gameObject)
        {
            foreach (var behaviour in gameObject.GetComponentsInChildren<MonoBehaviour>(true))
            {
                InjectMembers(behaviour, null);
            }
        }

        internal void ResolveRoots()
        {
            foreach (var binding in _bindings.Where(b => b.NonLazy).ToList())
            {
                foreach (var contract in binding.Contracts)
                {
                    Provide(binding, contract, null);
                }
            }
        }

        internal List<T> ResolveLocal<T>() => _bindings.Where(b => b.Matches(typeof(T), null, null)).ToList().Select(b => (T)Provide(b, typeof(T), null)).Distinct().ToList();

        internal object CreateFactoryValue(BindInfo binding, Type type, InjectArgs args) => Provide(binding ?? new BindInfo(type), type, args);

        private ConcreteBinder Add(BindInfo info, BindInfo source = null)
        {
            _bindings.Add(info);
            return new ConcreteBinder(info, source ?? info);
        }

        private ConcreteBinder BindFactory(Type contract, Type factory, Type value)
        {
            var info = new BindInfo(contract) { Concrete = factory, Scope = ScopeTypes.Cached, Value = new BindInfo(value) };
            return Add(info, info.Value);
        }

        private IEnumerable<DiContainer> Chain()
        {
            for (var container = this; container != null; container = container.ParentContainer)
            {
                yield return container;
            }
        }

        private bool HasMatch(Type type, object id, Type target) => Chain().Any(c => c._bindings.Any(b => b.Matches(type, id, target)));

        private IEnumerable<object> All(Type type, object id, Type target) => Chain().SelectMany(c => c._bindings.Where(b => b.Matches(type, id, target)).ToList().Select(b => c.Provide(b, type, null)));

        private static string Describe(Type type, object id, Type target) => $"'{type}'{(id == null ? "" : $" (id '{id}')")}{(target == null ? "" : $" while injecting into '{target}'")}";

        private static ZenjectException Missing(Type type, object id, Type target) => new ZenjectException("Unable to resolve " + Describe(type, id, target));

        private bool TryGet(Type type, object id, Type target, InjectArgs args, out object value)
        {
            if (args != null && args.Take(type, out value))
            {
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && !HasMatch(type, id, target))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in All(type.GetGenericArguments()[0], id, target))
                {
                    list.Add(item);
                }
                value = list;
                return true;
            }
            foreach (var container in Chain())
            {
                var found = container._bindings.Where(b => b.Matches(type, id, target)).ToList();
                if (found.Count > 1)
                {
                    found = found.Where(b => b.When != null).ToList();
                    if (found.Count != 1)
                    {
                        throw new ZenjectException("Found multiple bindings for " + Describe(type, id, target));
                    }
                }
                if (found.Count == 1)
                {
                    value = container.Provide(found[0], type, null);
                    return true;
                }
            }
            value = null;
            return false;
        }

        private object Provide(BindInfo binding, Type contract, InjectArgs args)
        {
            var concrete = binding.Concrete ?? contract;
            if (binding.Source == SourceTypes.Instance)
            {
                return binding.Arg;
            }
            if (binding.Source == SourceTypes.Prefab || binding.Source == SourceTypes.PrefabResource)
            {
                Func<Action<object>, object> clone = store => NewPrefab(binding.Source == SourceTypes.Prefab ? (Object)binding.Arg : Load((string)binding.Arg), null, args, store);
                var key = binding.Scope == ScopeTypes.Single ? (object)(binding.Source, binding.Arg) : binding;
                return ComponentOf((GameObject)(binding.Scope == ScopeTypes.Transient ? clone(null) : Cached(key, clone)), concrete);
            }
            if (binding.Scope == ScopeTypes.Transient)
            {
                return Create(binding, concrete, args, null);
            }
            var cacheKey = binding.Scope == ScopeTypes.Single ? (object)(concrete, binding.Source, binding.Arg) : (binding, concrete);
            return Cached(cacheKey, store => Create(binding, concrete, args, store));
        }

        private object Cached(object key, Func<Action<object>, object> create)
        {
            if (_cache.TryGetValue(key, out var value))
            {
                return value;
            }
            if (!_creating.Add(key))
            {
                throw new ZenjectException($"Circular dependency while creating '{key}'");
            }
            try
            {
                return _cache[key] = create(v => _cache[key] = v);
            }
            finally
            {
                _creating.Remove(key);
            }
        }

        private object Create(BindInfo binding, Type concrete, InjectArgs args, Action<object> store)
        {
            switch (binding.Source)
            {
                case SourceTypes.NewGameObject:
                    return AddComponent(concrete, NewGameObject(concrete.Name), args, store);
                case SourceTypes.Factory:
                    var factory = Cached((binding, binding.Arg), s => New((Type)binding.Arg, null, s));
                    var values = (args ?? new InjectArgs()).Select(a => a.Value).ToArray();
                    var method = factory.GetType().GetMethods().First(m => m.Name == "Create" && m.GetParameters().Length == values.Length);
                    return Call(() => method.Invoke(factory, values));
                default:
                    var value = New(concrete, args, store);
                    if (value is PlaceholderFactoryBase placeholder)
                    {
                        placeholder.Binding = binding.Value;
                    }
                    return value;
            }
        }

        private object New(Type type, InjectArgs args, Action<object> store)
        {
            if (typeof(Component).IsAssignableFrom(type))
            {
                return AddComponent(type, NewGameObject(type.Name), args, store);
            }
            if (type.IsAbstract || type.IsInterface)
            {
                throw new ZenjectException($"Unable to instantiate abstract type '{type}'");
            }
            var constructors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var constructor = constructors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttributeBase), false))
                ?? constructors.Where(c => c.IsPublic).OrderByDescending(c => c.GetParameters().Length).FirstOrDefault()
                ?? constructors.FirstOrDefault();
            var value = constructor == null ? Activator.CreateInstance(type) : Call(() => constructor.Invoke(constructor.GetParameters().Select(p => Parameter(p, type, args)).ToArray()));
            store?.Invoke(value);
            InjectMembers(value, args);
            return value;
        }

        private GameObject NewGameObject(string name)
        {
            var gameObject = new GameObject(name);
            gameObject.transform.SetParent(DefaultParent, false);
            return gameObject;
        }

        private Component AddComponent(Type type, GameObject gameObject, InjectArgs args, Action<object> store)
        {
            var component = gameObject.AddComponent(type);
            store?.Invoke(component);
            InjectMembers(component, args);
            return component;
        }

        private GameObject NewPrefab(Object prefab, Transform parent, InjectArgs args, Action<object> store)
        {
            var source = prefab as GameObject ?? (prefab as Component)?.gameObject;
            if (source == null)
            {
                throw new ZenjectException("Unable to instantiate a null prefab");
            }
            parent = parent ?? DefaultParent;
            bool active = source.activeSelf;
            source.SetActive(false);
            GameObject clone;
            try
            {
                clone = parent == null ? Object.Instantiate(source) : Object.Instantiate(source, parent);
            }
            finally
            {
                source.SetActive(active);
            }
            store?.Invoke(clone);
            foreach (var behaviour in clone.GetComponentsInChildren<MonoBehaviour>(true))
            {
                InjectMembers(behaviour, args == null ? null : new InjectArgs(args));
            }
            clone.SetActive(active);
            return clone;
        }

        private static GameObject Load(string path) => Resources.Load<GameObject>(path) ?? throw new ZenjectException($"Unable to load prefab resource '{path}'");

        private static object ComponentOf(GameObject gameObject, Type type)
        {
            if (type == typeof(GameObject))
            {
                return gameObject;
            }
            return gameObject.GetComponentsInChildren<Component>(true).FirstOrDefault(type.IsInstanceOfType) ?? throw new ZenjectException($"Prefab '{gameObject.name}' has no '{type}' component");
        }

        private static object Call(Func<object> call)
        {
            try
            {
                return call();
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        private object Parameter(ParameterInfo parameter, Type target, InjectArgs args)
        {
            var attribute = parameter.GetCustomAttribute<InjectAttributeBase>();
            if (TryGet(parameter.ParameterType, attribute?.Id, target, args, out var value))
            {
                return value;
            }
            if (attribute?.Optional != true && !parameter.HasDefaultValue)
            {
                throw Missing(parameter.ParameterType, attribute?.Id, target);
            }
            return parameter.HasDefaultValue ? parameter.DefaultValue : parameter.ParameterType.IsValueType ? Activator.CreateInstance(parameter.ParameterType) : null;
        }

        private bool Member(MemberInfo member, Type type, Type target, InjectArgs args, out object value)
        {
            value = null;
            var attribute = member.GetCustomAttribute<InjectAttributeBase>(false);
            if (attribute == null)
            {
                return false;
            }
            bool found = TryGet(type, attribute.Id, target, args, out value);
            if (!found && !attribute.Optional)
            {
                throw Missing(type, attribute.Id, target);
            }
            return found;
        }

        private void InjectMembers(object injectable, InjectArgs args)
        {
            var target = injectable.GetType();
            var chain = new List<Type>();
            for (var type = target; type != null && type != typeof(object); type = type.BaseType)
            {
                chain.Insert(0, type);
            }
            foreach (var type in chain)
            {
                foreach (var field in type.GetFields(Declared))
                {
                    if (Member(field, field.FieldType, target, args, out var value))
                    {
                        field.SetValue(injectable, value);
                    }
                }
                foreach (var property in type.GetProperties(Declared))
                {
                    if (Member(property, property.PropertyType, target, args, out var value))
                    {
                        property.SetValue(injectable, value);
                    }
                }
            }
            var called = new HashSet<MethodInfo>();
            foreach (var method in chain.SelectMany(t => t.GetMethods(Declared)).Where(m => m.IsDefined(typeof(InjectAttributeBase), false)).ToList())
            {
                if (called.Add(method.GetBaseDefinition()))
                {
                    var values = method.GetParameters().Select(p => Parameter(p, target, args)).ToArray();
                    Call(() => method.Invoke(injectable, values));
                }
            }
        }
    }
}
