/*
 * Hands out objects of type T by name and takes them back.
 */
namespace TellaDor.Services
{
    public interface IAbstractEntityPool<T>
    {
        T GetObject(string name);

        void ReleaseObject(T obj);
    }
}
