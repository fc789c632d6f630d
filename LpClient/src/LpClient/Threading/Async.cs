/*
 * Static entry point for running work through the Dispatcher singleton. Run registers a one-off
 * task, and RunInBackground registers a named task with a run frequency only if that name is not
 * yet registered. GetLock hands out one shared lock object per string key.
 */
using System;
using System.Collections.Generic;

namespace LpClient.Threading
{
    public class Async
    {
        private static Dispatcher Dispatcher
        {
            get { return Dispatcher.Instance; }
        }

        private static readonly Dictionary<string, object> Locks = new Dictionary<string, object>();

        public static AsyncTask Run(Action action)
        {
            AsyncTask task = new AsyncTask(action);
            Dispatcher.RegisterTask(task);
            return task;
        }

        public static AsyncTask<T> Run<T>(Func<T> func)
        {
            AsyncTask<T> task = new AsyncTask<T>(func);
            Dispatcher.RegisterTask(task);
            return task;
        }

        /// <summary>
        /// A name that is already registered returns the existing task, and the new action and
        /// frequency are ignored.
        /// </summary>
        public static AsyncTask RunInBackground(string taskName, int runFrequencyMs, Action action)
        {
            if (!Dispatcher.HasBackgroundTask(taskName))
            {
                AsyncTask task = new AsyncTask(action, runFrequencyMs);
                Dispatcher.RegisterBackgroundTask(taskName, task);
                return task;
            }
            return Dispatcher.GetBackgroundTask(taskName);
        }

        public static AsyncTask<T> RunInBackground<T>(string taskName, int runFrequencyMs, Func<T> func)
        {
            if (!Dispatcher.HasBackgroundTask(taskName))
            {
                AsyncTask<T> task = new AsyncTask<T>(func, runFrequencyMs);
                Dispatcher.RegisterBackgroundTask(taskName, task);
                return task;
            }

            // If the task under this name was registered with another result type or untyped, the
            // as-cast yields null and an InvalidOperationException is thrown.
            var backgroundTask = Dispatcher.GetBackgroundTask(taskName);
            var typedTask = backgroundTask as AsyncTask<T>;
            if (typedTask == null)
            {
                throw new InvalidOperationException("Cannot find requested generic AsyncTask with name " + taskName);
            }
            return typedTask;
        }

        /// <summary>
        /// Creates the lock object on the first request, under the dictionary's own lock, so
        /// concurrent callers with the same key get the same object. Entries are never removed.
        /// </summary>
        public static object GetLock(string key)
        {
            lock (Locks)
            {
                object theLock;
                Locks.TryGetValue(key, out theLock);
                if (theLock == null)
                {
                    theLock = new object();
                    Locks.Add(key, theLock);
                }
                return theLock;
            }
        }
    }
}
