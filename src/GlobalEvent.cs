/*
 * Provides a static publish/subscribe table keyed by GlobalEventType, with separate front ends for
 * callbacks that take zero to three arguments. All of them share one Hashtable, whose value for a
 * type is a List of that front end's delegate type, created on first Register. Send calls the list
 * in registration order on the caller's thread and does nothing for a type that was never
 * registered. Because the list is shared, each event type must always be used with the same arity
 * and type arguments.
 */
using System;
using System.Collections;
using System.Collections.Generic;


namespace ObmeRix
{
    internal static class GlobalEventInternal
    {
        /// <summary>
        /// Maps GlobalEventType to a List of callbacks; the indexer reads a missing key as null.
        /// </summary>
        public static Hashtable Callbacks = new Hashtable();

        /// <summary>
        /// Builds the exception thrown when unregistering from a type that has no list; the message
        /// includes the type name.
        /// </summary>
        public static UnregisterException ShowUnregisterException(GlobalEventType type)
        {
            return new UnregisterException(string.Format("GlobalEvent에 {0}가 등록되어 있지 않습니다.", type.ToString()));
        }

        public static SendException ShowSendException(GlobalEventType type)
        {
            return new SendException(string.Format("GlobalEvent에 {0}가 등록되어 있지 않습니다.", type.ToString()));
        }

        public class UnregisterException : Exception
        {
            public UnregisterException(string msg)
            : base(msg)
            {

            }
        }

        public class SendException : Exception
        {
            public SendException(string msg)
            : base(msg)
            {

            }
        }
    }

    public static class GlobalEvent
    {
        public static void Register(GlobalEventType type, GlobalCallback callback)
        {
            if (callback == null)
            {
                throw new ArgumentNullException("callback");
            }

            // A list stored by a generic front end makes this direct cast throw
            // InvalidCastException.
            var callbacks = (List<GlobalCallback>)GlobalEventInternal.Callbacks[type];
            if (callbacks == null)
            {
                callbacks = new List<GlobalCallback>();
                GlobalEventInternal.Callbacks.Add(type, callbacks);
            }

            // Duplicates are not filtered, so registering the same callback twice makes it run
            // twice per Send.
            callbacks.Add(callback);
        }

        public static void Unregister(GlobalEventType type, GlobalCallback callback)
        {
            if (callback == null)
            {
                throw new ArgumentNullException("callback");
            }

            var callbacks = (List<GlobalCallback>)GlobalEventInternal.Callbacks[type];
            if (callbacks != null &&
                callbacks.Contains(callback))
            {
                // Remove drops one occurrence, so a callback registered twice needs two Unregister
                // calls; an unknown type or callback is ignored.
                callbacks.Remove(callback);
            }
        }

        public static void Send(GlobalEventType type)
        {
            // An event type that was never registered is a no-op rather than an error.
            if (!GlobalEventInternal.Callbacks.ContainsKey(type))
            {
                return;
            }

            var callbacks = (List<GlobalCallback>)GlobalEventInternal.Callbacks[type];
            if (callbacks != null && 0 < callbacks.Count)
            {
                // Count is read on each pass, so a callback added during Send also runs in this
                // pass, and removing an earlier entry shifts the rest down by one; an exception
                // from a callback stops the remaining calls.
                for (int i = 0; i < callbacks.Count; ++i)
                {
                    callbacks[i]();
                }
            }
        }
    }

    public static class GlobalEvent<T>
    {
        public static void Register(GlobalEventType type, GlobalCallback<T> callback)
        {
            if (callback == null)
            {
                throw new ArgumentNullException("callback");
            }

            // Unlike the other front ends this uses as, so a list of another delegate type reads
            // as null, and the Add below then throws ArgumentException because the key already
            // exists.
            var callbacks = GlobalEventInternal.Callbacks[type] as List<GlobalCallback<T>>;
            if (callbacks == null)
            {
                callbacks = new List<GlobalCallback<T>>();
                GlobalEventInternal.Callbacks.Add(type, callbacks);
            }

            callbacks.Add(callback);
        }

        public static void Unregister(GlobalEventType type, GlobalCallback<T> callback)
        {
            if (callback == null)
            {
                throw new ArgumentNullException("callback");
            }

            var callbacks = (List<GlobalCallback<T>>)GlobalEventInternal.Callbacks[type];
            if (callbacks != null)
            {
                if (callbacks.Contains(callback))
                {
                    callbacks.Remove(callback);
                }
            }
            else
            {
                // This front end alone throws when the type has no list; removing an absent
                // callback from an existing list is still ignored.
                throw GlobalEventInternal.ShowUnregisterException(type);
            }
        }

        public static void Send(GlobalEventType type, T arg1)
        {
            if (!GlobalEventInternal.Callbacks.ContainsKey(type))
            {
                return;
            }

            var callbacks = (List<GlobalCallback<T>>)GlobalEventInternal.Callbacks[type];
            if (callbacks != null && 0 < callbacks.Count)
            {
                for (int i = 0; i < callbacks.Count; ++i)
                {
                    callbacks[i](arg1);
                }
            }
        }
    }

    public static class GlobalEvent<T, U>
    {
        public static void Register(GlobalEventType type, GlobalCallback<T, U> callback)
        {
            if (callback == null)
            {
                throw new ArgumentNullException("callback");
            }

            var callbacks = (List<GlobalCallback<T, U>>)GlobalEventInternal.Callbacks[type];
            if (callbacks == null)
            {
                callbacks = new List<GlobalCallback<T, U>>();
                GlobalEventInternal.Callbacks.Add(type, callbacks);
            }

            // This front end alone skips a callback already in the list, so each callback runs at
            // most once per Send.
            if (!callbacks.Contains(callback))
            {
                callbacks.Add(callback);
            }
        }

        public static void Unregister(GlobalEventType type, GlobalCallback<T, U> callback)
        {
            if (callback == null)
            {
                throw new ArgumentNullException("callback");
            }

            var callbacks = (List<GlobalCallback<T, U>>)GlobalEventInternal.Callbacks[type];
            if (callbacks != null &&
                callbacks.Contains(callback))
            {
                callbacks.Remove(callback);
            }
        }

        public static void Send(GlobalEventType type, T arg1, U arg2)
        {
            if (!GlobalEventInternal.Callbacks.ContainsKey(type))
            {
                return;
            }

            var callbacks = (List<GlobalCallback<T, U>>)GlobalEventInternal.Callbacks[type];
            if (callbacks != null && 0 < callbacks.Count)
            {
                for (int i = 0; i < callbacks.Count; ++i)
                {
                    callbacks[i](arg1, arg2);
                }
            }
        }
    }

    public static class GlobalEvent<T, U, V>
    {
        public static void Register(GlobalEventType type, GlobalCallback<T, U, V> callback)
        {
            if (callback == null)
            {
                throw new ArgumentNullException("callback");
            }

            var callbacks = (List<GlobalCallback<T, U, V>>)GlobalEventInternal.Callbacks[type];
            if (callbacks == null)
            {
                callbacks = new List<GlobalCallback<T, U, V>>();
                GlobalEventInternal.Callbacks.Add(type, callbacks);
            }

            // Duplicates are kept, as in the zero-argument version.
            callbacks.Add(callback);
        }

        public static void Unregister(GlobalEventType type, GlobalCallback<T, U, V> callback)
        {
            if (callback == null)
            {
                throw new ArgumentNullException("callback");
            }

            var callbacks = (List<GlobalCallback<T, U, V>>)GlobalEventInternal.Callbacks[type];
            if (callbacks != null &&
                callbacks.Contains(callback))
            {
                callbacks.Remove(callback);
            }
        }

        public static void Send(GlobalEventType type, T arg1, U arg2, V arg3)
        {
            if (!GlobalEventInternal.Callbacks.ContainsKey(type))
            {
                return;
            }

            var callbacks = (List<GlobalCallback<T, U, V>>)GlobalEventInternal.Callbacks[type];
            if (callbacks != null && 0 < callbacks.Count)
            {
                for (int i = 0; i < callbacks.Count; ++i)
                {
                    callbacks[i](arg1, arg2, arg3);
                }
            }
        }
    }
}
