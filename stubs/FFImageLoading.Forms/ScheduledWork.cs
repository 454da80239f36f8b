// Stand-in for FFImageLoading.Work's IScheduledWork: one image load that can be cancelled.
using System.Threading;

namespace FFImageLoading.Work
{
    /// <summary>
    /// This interface has only IsCancelled and Cancel, while the library's IScheduledWork has more
    /// members.
    /// </summary>
    public interface IScheduledWork
    {
        bool IsCancelled { get; }

        void Cancel();
    }

    internal class ScheduledWork : IScheduledWork
    {
        readonly CancellationTokenSource cancellation = new CancellationTokenSource();

        public bool IsCancelled
        {
            get { return cancellation.IsCancellationRequested; }
        }

        public CancellationToken Token
        {
            get { return cancellation.Token; }
        }

        public void Cancel()
        {
            cancellation.Cancel();
        }
    }
}
