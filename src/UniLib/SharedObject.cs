using System.Threading;

namespace UniLib
{
    /// <summary>
    /// Base for objects shared between threads: Lock/Unlock guard one lock object per instance.
    /// </summary>
    public class SharedObject
    {
        private readonly object _lockObject = new object();

        public SharedObject()
        {
        }

        protected void Lock()
        {
            Monitor.Enter(_lockObject);
        }

        protected void Unlock()
        {
            Monitor.Exit(_lockObject);
        }
    }
}
