/*
 * Declares a single synchronous check whose bool outcome comes wrapped in a TryResult.
 */
using Library.Infrastructure;

namespace Library.Logic.Max2018Detector
{
    public interface IMaxBadVersionDetector
    {
        #region Public methods

        TryResult<bool> Detect();

        #endregion
    }
}
