using System;
using System.Threading;

namespace Library.Infrastructure
{
    /// <summary>
    /// Counts the executions in progress; each <see cref="TrackExecution"/> lasts until its context is disposed.
    /// </summary>
    public class ExecutionTracker
    {
        private int _count;

        public bool IsExecuted => Volatile.Read(ref _count) != 0;

        public ExecutionSuspenderContext TrackExecution()
        {
            Interlocked.Increment(ref _count);
            return new ExecutionSuspenderContext(this);
        }

        public class ExecutionSuspenderContext : IDisposable
        {
            private ExecutionTracker _tracker;

            internal ExecutionSuspenderContext(ExecutionTracker tracker)
            {
                _tracker = tracker;
            }

            public void Dispose()
            {
                var tracker = Interlocked.Exchange(ref _tracker, null);
                if (tracker != null) Interlocked.Decrement(ref tracker._count);
            }
        }
    }
}
