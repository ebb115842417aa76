/*
 * Maintains a counted permission that starts allowed. Each DisallowAsync raises a lock count and
 * each AllowAsync lowers it, and the state is allowed whenever the count is zero or below. Both
 * calls run under one AsyncLock, so concurrent callers update the counter one at a time.
 * AllowedChanged fires only when the allowed value flips.
 */
using Nito.AsyncEx;
using System;
using System.Threading.Tasks;

namespace Library.Logic.Helpers
{
    public class AllowerWithCounterHelper
    {
        private bool _isAllowed;
        private int _lockCount;

        private readonly AsyncLock _asyncLock;

        public bool IsAllowed
        {
            get => _isAllowed;
            private set
            {
                if (_isAllowed == value)
                {
                    return;
                }

                _isAllowed = value;

                // Raised inside the async lock, on whatever thread resumed after
                // ConfigureAwait(false).
                AllowedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler AllowedChanged;

        public AllowerWithCounterHelper()
        {
            IsAllowed = true;

            _asyncLock = new AsyncLock();
        }
       
        public async Task AllowAsync()
        {
            using (await _asyncLock.LockAsync().ConfigureAwait(false))
            {
                _lockCount--;

                // Example: two DisallowAsync calls give count 2; one AllowAsync leaves 1 and still
                // disallowed, and a second brings it to 0 and allowed.
                IsAllowed = _lockCount <= 0;
            }
        }

        public async Task DisallowAsync()
        {
            using (await _asyncLock.LockAsync().ConfigureAwait(false))
            {
                _lockCount++;

                IsAllowed = _lockCount <= 0;
            }
        }
    }
}
