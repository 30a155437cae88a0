using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

using Keysight.Ccl.Api.UI;

namespace Keysight.SA.Data
{
    /// <summary>
    /// One queued set operation, run on the setter's worker thread.
    /// </summary>
    public abstract class AsyncSetQueueItem
    {
        internal abstract void DoTheSet();
    }

    public class AsyncSetQueueItem<TParam, TVal> : AsyncSetQueueItem
        where TParam : IParameter<TVal>
    {
        private TParam _parameter;
        private TVal _newValue;

        public AsyncSetQueueItem(TParam param, TVal newValue)
        {
            _parameter = param;
            _newValue = newValue;
        }

        internal override void DoTheSet() // Takes place on worker thread
        {
            _parameter.Value = _newValue;
        }

        public override string ToString()
        {
            return string.Format("Key={0},New Value={1}", _parameter.Key, _newValue);
        }
    }

    /// <summary>
    /// A process-wide queue that applies parameter sets one at a time, in arrival order, on a
    /// single background task.
    /// </summary>
    public class AsyncSetter
    {
        /// <summary>
        /// This is static, so handlers outlive any one instance. StaticReset clears them.
        /// </summary>
        public static event EventHandler<ErrorEventArgs> Error;

        private static object _syncRoot = new object();  // a non-null instance of Object which we can use as our monitor

        private static AsyncSetter _instance;

        private BlockingCollection<AsyncSetQueueItem> _queue;
        private Task _task;
        private CancellationTokenSource _cancelTokenSource;
        private CancellationToken _cancelToken;

        private AsyncSetter() // Private to prevent other instantiation
        {
            _queue = new BlockingCollection<AsyncSetQueueItem>(new ConcurrentQueue<AsyncSetQueueItem>());
            _cancelTokenSource = new CancellationTokenSource();
            _cancelToken = _cancelTokenSource.Token;

            // The task receives the token, so if cancellation happens before the task starts, it
            // never runs.
            _task = new Task(TaskWork, _cancelToken);
            _task.Start();
        }

        ~AsyncSetter()
        {
            // Can't put anything in here that would hang because this may not get called on a thread we know is not
            // already blocked in the task. Instead, manually StaticReset() for a clean exit versus one that might hang.
        }

        public static AsyncSetter Instance
        {
            get
            {
                // Double-checked creation under the lock, so only one worker is started.
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        if (_instance == null)
                            _instance = new AsyncSetter();
                    }
                }
                return _instance;
            }
        }

        public void EnqueueRequest(AsyncSetQueueItem request)
        {
            // After StaticReset disposes the queue, an old reference to the instance throws here.
            // Instance creates a fresh setter.
            _queue.Add(request);
        }

        /// <summary>
        /// Cancellation ends a blocking Take. The wait is capped at 10 s so shutdown cannot hang on
        /// a set that is stuck.
        /// </summary>
        public static void StaticReset() // For exiting/closing/finalizing
        {
            if (_instance != null)
            {
                lock (_syncRoot)
                {
                    if (_instance != null)
                    {
                        if (_instance._task != null)
                        {
                            _instance._cancelTokenSource.Cancel();
                            // A task still running when the 10 s wait runs out is not disposed,
                            // since disposing an unfinished task throws.
                            if (_instance._task.Wait(10000)) // Wait no longer than 10 seconds to end the queue
                                _instance._task.Dispose();
                            _instance._task = null;
                            _instance._cancelTokenSource.Dispose();
                            _instance._cancelTokenSource = null;
                        }

                        if (_instance._queue != null)
                        {
                            _instance._queue.Dispose();
                            _instance._queue = null;
                        }

                        // The finalizer is suppressed because cleanup was done explicitly here.
                        GC.SuppressFinalize(_instance);
                        _instance = null;
                    }
                    Error = null;
                }
            }
        }

        private void TaskWork()
        {
            while (!_cancelToken.IsCancellationRequested)
            {
                AsyncSetQueueItem queueItem;
                try
                {
                    // Blocks until an item arrives or cancellation is requested. Items still
                    // queued at cancellation are dropped.
                    queueItem = _queue.Take(_cancelToken);
                }
                catch (OperationCanceledException) // Task is cancelling its work
                {
                    break;
                }

                // A failing set is reported through Error and the loop continues. With no
                // handlers, the exception is silently discarded.
                try
                {
                    queueItem.DoTheSet();
                }
                catch (Exception e)
                {
                    // In case a developer did not add their own try/catch...
                    if (Error != null)
                        Error(this, new ErrorEventArgs(e, queueItem));
                }
            }
        }

        public class ErrorEventArgs : EventArgs
        {
            public ErrorEventArgs(Exception errorToReport, AsyncSetQueueItem request)
            {
                Error = errorToReport;
                QueueItem = request;
            }

            public Exception Error { get; private set; }
            public AsyncSetQueueItem QueueItem { get; private set; }
        }
    }
}
