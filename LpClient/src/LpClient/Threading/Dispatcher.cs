/*
 * Runs work away from the main thread in two ways and brings results back to it. One-shot tasks go
 * to the thread pool and run once. Named background tasks each get their own thread, which runs
 * the task again after every wait until the shared cancellation token fires. Code on any thread
 * can queue an action, and Update runs the queued actions on the main thread each frame, in the
 * order they were queued. Reset cancels the current token and replaces it, so loops started later
 * get a fresh token.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using LpClient.Utility.Generic;

namespace LpClient.Threading
{
    /// <summary>
    /// Runs AsyncTasks on pool threads and queues their continuations for the main thread, where
    /// Update drains them each frame. Named background tasks repeat at their run frequency until
    /// Reset.
    /// </summary>
    public class Dispatcher : SingletonMonobehaviourReadOnly<Dispatcher>
    {
        /// <summary>
        /// Any thread may add to this queue through RunInMainThread. Only Update and Reset take
        /// items out of it.
        /// </summary>
        private readonly ConcurrentQueue<Action> _mainThreadActions = new ConcurrentQueue<Action>();
        /// <summary>
        /// Access is guarded by locking on the dictionary itself. The dictionary only maps names to
        /// tasks. Registering a name twice replaces the entry, but both threads keep looping until
        /// the token is cancelled.
        /// </summary>
        private readonly Dictionary<string, AsyncTask> _backgroundTasks = new Dictionary<string, AsyncTask>();
        /// <summary>
        /// This field is not readonly because Reset swaps in a new source after cancelling the old
        /// one.
        /// </summary>
        private CancellationTokenSource _cancellation = new CancellationTokenSource();

        public void RegisterTask(AsyncTask task)
        {
            // No token is passed to these work items, so Reset does not stop one-shot tasks.
            ThreadPool.QueueUserWorkItem(_ => task.Execute());
        }

        public bool HasBackgroundTask(string taskName)
        {
            lock (_backgroundTasks)
            {
                return _backgroundTasks.ContainsKey(taskName);
            }
        }

        public AsyncTask GetBackgroundTask(string taskName)
        {
            lock (_backgroundTasks)
            {
                AsyncTask task;
                _backgroundTasks.TryGetValue(taskName, out task);
                return task;
            }
        }

        public void RegisterBackgroundTask(string taskName, AsyncTask task)
        {
            lock (_backgroundTasks)
            {
                _backgroundTasks[taskName] = task;
            }

            // The token is read before the thread starts, so this loop belongs to the current
            // source. A later Reset cancels this source and ends the loop, and only tasks
            // registered after that Reset get the new token.
            var token = _cancellation.Token;
            var thread = new Thread(() => RunRepeatedly(task, token));
            // Making it a background thread means a running loop does not keep the process alive.
            thread.IsBackground = true;
            thread.Name = taskName;
            thread.Start();
        }

        private static void RunRepeatedly(AsyncTask task, CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                task.Execute();
                // A task that is not repeating runs exactly once. For a repeating task, WaitOne
                // returns true as soon as the token is cancelled, which ends the loop without
                // sleeping out the whole period. For example, with RunFrequencyMs at 1000, the
                // task runs, waits up to one second, and runs again.
                if (!task.IsRepeating || token.WaitHandle.WaitOne(task.RunFrequencyMs))
                {
                    break;
                }
            }
        }

        public void RunInMainThread(Action action)
        {
            _mainThreadActions.Enqueue(action);
        }

        /// <summary>
        /// Stops every background task and drops continuations not yet run.
        /// </summary>
        public void Reset()
        {
            // The old source is cancelled before it is replaced, so every running loop sees its
            // own token as cancelled.
            _cancellation.Cancel();
            _cancellation = new CancellationTokenSource();
            lock (_backgroundTasks)
            {
                _backgroundTasks.Clear();
            }

            Action dropped;
            // Any pending continuations are thrown away without being run.
            while (_mainThreadActions.TryDequeue(out dropped))
            {
            }
        }

        private void Update()
        {
            Action action;
            // The loop runs until the queue is empty, so an action queued by another action also
            // runs in this same frame.
            while (_mainThreadActions.TryDequeue(out action))
            {
                action();
            }
        }

        private void OnDestroy()
        {
            // Destroying the dispatcher stops the background loops. Pool work items are left
            // running.
            _cancellation.Cancel();
        }
    }
}
