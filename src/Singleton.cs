/*
 * Builds one shared T on the first read of Instance, with double-checked locking so simultaneous
 * first reads create only one.
 */
namespace ObmeRix
{
    public class Singleton<T>
        where T : class, new()
    {
        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (padlock)
                    {
                        // Stops a thread that waited on the lock from creating a second T.
                        if (instance == null)
                        {
                            instance = new T();
                        }
                    }
                }
                return instance;
            }
        }

        private static T instance = null;

        private static readonly object padlock = new object();
    }
}
