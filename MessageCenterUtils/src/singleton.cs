/*
 * Provides one lazily created instance of T for each closed generic type, reached through
 * Instance. The getter and setter run through two delegates that start as createInstance and
 * setInstanceMethod. Once an instance is stored, they are swapped to getExisting and
 * raiseException, so later reads skip the lock and later writes throw. A value can be given
 * through the setter before the first read, and then no constructor runs.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace MessageCenter.Utils
{
    public class Singleton<T>
    {
        /// <summary>
        /// volatile, so a thread reading Instance sees the swapped delegate once the instance has
        /// been stored.
        /// </summary>
        private static volatile Creator getInstance;
        private static Setter setInstance;
        private static T instance;
        private static readonly object creating = new object();

        private delegate T Creator();
        private delegate void Setter(T t);

        private static void setInstanceMethod(T val)
        {
            if (instance == null)
            {
                lock (getInstance)
                {
                    // The null test is repeated inside the lock, so only the first value is stored
                    // even when two threads get past the outer test.
                    if (instance == null)
                    {
                        instance = val;
                        getInstance = getExisting;
                        setInstance = raiseException;
                    }
                }
            }
        }

        private static T createInstance()
        {
            // Threads that read Instance first at the same moment wait here, and only the first
            // one runs the constructor.
            lock (creating)
            {
                if (instance != null) return instance;

                // Looks up a parameterless constructor of any accessibility. An internal one, or
                // none at all, throws, while public, private and protected ones are accepted.
                ConstructorInfo _ctor = typeof(T).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[0], null);

                if (_ctor == null || _ctor.IsAssembly)
                {
                    throw new Exception(String.Format(Strings.SingletonNonpublic, typeof(T).Name));
                }

                // setInstanceMethod stores the new object and swaps both delegates, after which
                // Instance returns it directly.
                setInstanceMethod((T)_ctor.Invoke(null));
                return instance;
            }
        }

        private static T getExisting()
        {
            return instance;
        }

        private static void raiseException(T val)
        {
            throw new Exception(Strings.SingletonCantOverride);
        }

        public static T Instance
        {
            get
            {
                return getInstance();
            }

            set
            {
                // Before any instance exists this stores value, and after that it throws.
                setInstance(value);
            }
        }

        static Singleton()
        {
            getInstance = createInstance;
            setInstance = setInstanceMethod;
        }
    }
}
