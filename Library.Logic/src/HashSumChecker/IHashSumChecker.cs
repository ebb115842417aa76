/*
 * Contract for checking a file against an expected hash, with failure to check reported through
 * TryResult.
 */
using Library.Infrastructure;

namespace Library.Logic.HashSumChecker
{
    public interface IHashSumChecker
    {
        TryResult<bool> CheckFile(string file, string hash);
    }
}
