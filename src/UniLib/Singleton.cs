using System;

namespace UniLib
{
    /// <summary>
    /// One instance per T, created on first use; Lazy makes the creation thread-safe.
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        private static readonly Lazy<T> _instance = new Lazy<T>(() => new T());

        public static T Instance => _instance.Value;
    }
}
