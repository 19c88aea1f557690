/*
 * Lazily creates one shared instance of T on first access.
 */
namespace QuadaTix.Framework
{
    public class Singleton<T> where T : class, new()
    {
        static T instance;

        public static T Instance => instance ??= new T();
    }
}
