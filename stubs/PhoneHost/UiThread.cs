// Stand-in for the phone's main (UI) thread: one thread that runs posted work in order, with its own SynchronizationContext.
using System.Collections.Concurrent;

namespace PhoneHost
{
    public sealed class UiThread : SynchronizationContext
    {
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private readonly Thread thread;
        private int busy;

        public UiThread()
        {
            thread = new Thread(Loop) { IsBackground = true, Name = "phone-main" };
            thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == thread;

        /// <summary>True while work is queued or running on the main thread.</summary>
        public bool Busy => queue.Count > 0 || Volatile.Read(ref busy) > 0;

        /// <summary>Exceptions thrown by posted work (as a phone would crash, they are kept for the host to report).</summary>
        public ConcurrentQueue<Exception> Errors { get; } = new ConcurrentQueue<Exception>();

        public override void Post(SendOrPostCallback d, object state)
        {
            BeginInvoke(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrent)
            {
                d(state);
                return;
            }
            Invoke(() => d(state));
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        /// <summary>Ends the main thread once the work queued so far has run.</summary>
        public void Stop()
        {
            queue.CompleteAdding();
        }

        public bool BeginInvoke(Action action)
        {
            try
            {
                queue.Add(action);
                return true;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        /// <summary>Runs the action on the main thread and waits for it.</summary>
        public void Invoke(Action action)
        {
            Invoke(() =>
            {
                action();
                return true;
            });
        }

        public T Invoke<T>(Func<T> func)
        {
            if (IsCurrent)
            {
                return func();
            }
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            var queued = BeginInvoke(() =>
            {
                try
                {
                    done.SetResult(func());
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            });
            if (!queued)
            {
                throw new ObjectDisposedException("phone-main", "This phone was shut down.");
            }
            if (!((IAsyncResult)done.Task).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(60)))
            {
                throw new TimeoutException("The phone's main thread has been blocked for a minute (the app waits on itself).");
            }
            return done.Task.GetAwaiter().GetResult();
        }

        private void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var action in queue.GetConsumingEnumerable())
            {
                Interlocked.Increment(ref busy);
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Errors.Enqueue(e);
                }
                finally
                {
                    Interlocked.Decrement(ref busy);
                }
            }
        }
    }
}
