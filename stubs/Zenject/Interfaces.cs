// Stand-in for Zenject: lifecycle and factory interfaces.
namespace Zenject
{
    public interface IInitializable
    {
        void Initialize();
    }

    public interface ITickable
    {
        void Tick();
    }

    public interface ILateTickable
    {
        void LateTick();
    }

    public interface IFixedTickable
    {
        void FixedTick();
    }

    /// <summary>
    /// Zenject also defines IFactory for other parameter counts; this stub has only this one.
    /// </summary>
    public interface IFactory<TParam1, TParam2, TValue>
    {
        TValue Create(TParam1 param1, TParam2 param2);
    }
}
