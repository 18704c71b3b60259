namespace TellaDor.Services
{
    /// <summary>
    /// Holds the value a coroutine produces, read by the caller once the coroutine is done.
    /// </summary>
    public class CoroutineResult<T>
    {
        public T result;
    }
}
