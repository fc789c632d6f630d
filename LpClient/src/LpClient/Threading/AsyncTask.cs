using System;
using System.Threading;

namespace LpClient.Threading
{
    /// <summary>
    /// A unit of work run off the main thread by the Dispatcher. A task with a run frequency is
    /// run again and again, that many milliseconds apart, until the Dispatcher is reset.
    /// </summary>
    public class AsyncTask
    {
        private readonly Action _action;
        private readonly object _sync = new object();
        private Action _continuation;

        public int RunFrequencyMs { get; private set; }
        public bool IsCompleted { get; private set; }
        public Exception Exception { get; private set; }

        public AsyncTask(Action action) : this(action, 0)
        {
        }

        public AsyncTask(Action action, int runFrequencyMs)
        {
            _action = action;
            RunFrequencyMs = runFrequencyMs;
        }

        public bool IsRepeating
        {
            get { return RunFrequencyMs > 0; }
        }

        /// <summary>
        /// Runs the work on the calling (background) thread, then hands the continuation, if any,
        /// to the main thread.
        /// </summary>
        internal void Execute()
        {
            try
            {
                RunWork();
                Exception = null;
            }
            catch (Exception e)
            {
                Exception = e;
                UnityEngine.Debug.LogException(e);
            }

            Action continuation;
            lock (_sync)
            {
                IsCompleted = true;
                continuation = _continuation;
            }

            if (continuation != null)
            {
                Dispatcher.Instance.RunInMainThread(continuation);
            }
        }

        protected virtual void RunWork()
        {
            _action();
        }

        /// <summary>
        /// The callback runs on the main thread after each completed run; a task that has already
        /// finished queues it at once.
        /// </summary>
        public AsyncTask ContinueInMainThread(Action onDone)
        {
            SetContinuation(onDone);
            return this;
        }

        protected void SetContinuation(Action continuation)
        {
            bool alreadyDone;
            lock (_sync)
            {
                _continuation = continuation;
                alreadyDone = IsCompleted;
            }

            if (alreadyDone && continuation != null)
            {
                Dispatcher.Instance.RunInMainThread(continuation);
            }
        }
    }

    /// <summary>
    /// An AsyncTask whose work yields a result, handed to the main-thread continuation.
    /// </summary>
    public class AsyncTask<T> : AsyncTask
    {
        private readonly Func<T> _func;

        public T Result { get; private set; }

        public AsyncTask(Func<T> func) : this(func, 0)
        {
        }

        public AsyncTask(Func<T> func, int runFrequencyMs) : base(null, runFrequencyMs)
        {
            _func = func;
        }

        protected override void RunWork()
        {
            Result = _func();
        }

        /// <summary>
        /// Nothing is handed on when the work threw.
        /// </summary>
        public AsyncTask<T> ContinueInMainThread(Action<T> onDone)
        {
            SetContinuation(() =>
            {
                if (Exception == null && onDone != null)
                {
                    onDone(Result);
                }
            });
            return this;
        }
    }
}
