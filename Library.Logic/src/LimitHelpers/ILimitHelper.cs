/*
 * Usage-limit states, and the contract for counting uses against a fixed limit, spending or
 * restoring one use, and asking the current state.
 */
using System.Threading.Tasks;

namespace Library.Logic.LimitHelpers
{
    public enum LimitState
    {
        Error,
        Available,
        NotLimited,
        HalfLimit,
        LimitReached,
    }

    public interface ILimitHelper
    {
        int CountInLimit { get; }

        Task<int> GetCurrentCountAsync();

        Task WriteOneUseAsync();

        Task RestoreOneUseAsync();

        Task<LimitState> IsLimitExpiredAsync();
    }
}
