// Stand-in for Zenject: placeholder factories and the older Factory<> names.
using System;

namespace Zenject
{
    public abstract class PlaceholderFactoryBase
    {
        private DiContainer _container;
        internal BindInfo Binding;

        [Inject]
        private void Construct(DiContainer container)
        {
            _container = container;
        }

        internal TValue CreateValue<TValue>(params (Type, object)[] args) => (TValue)_container.CreateFactoryValue(Binding, typeof(TValue), new InjectArgs(args));
    }

    /// <summary>
    /// Unlike Zenject's placeholder factories, which each implement the IFactory of their arity,
    /// only the two-parameter one here implements IFactory.
    /// </summary>
    public class PlaceholderFactory<TValue> : PlaceholderFactoryBase
    {
        public virtual TValue Create() => CreateValue<TValue>();
    }

    public class PlaceholderFactory<TParam1, TValue> : PlaceholderFactoryBase
    {
        public virtual TValue Create(TParam1 param1) => CreateValue<TValue>((typeof(TParam1), param1));
    }

    public class PlaceholderFactory<TParam1, TParam2, TValue> : PlaceholderFactoryBase, IFactory<TParam1, TParam2, TValue>
    {
        public virtual TValue Create(TParam1 param1, TParam2 param2) => CreateValue<TValue>((typeof(TParam1), param1), (typeof(TParam2), param2));
    }

    public class PlaceholderFactory<TParam1, TParam2, TParam3, TValue> : PlaceholderFactoryBase
    {
        public virtual TValue Create(TParam1 param1, TParam2 param2, TParam3 param3) => CreateValue<TValue>((typeof(TParam1), param1), (typeof(TParam2), param2), (typeof(TParam3), param3));
    }

    public class Factory<TValue> : PlaceholderFactory<TValue>
    {
    }

    public class Factory<TParam1, TValue> : PlaceholderFactory<TParam1, TValue>
    {
    }

    public class Factory<TParam1, TParam2, TParam3, TValue> : PlaceholderFactory<TParam1, TParam2, TParam3, TValue>
    {
    }
}
