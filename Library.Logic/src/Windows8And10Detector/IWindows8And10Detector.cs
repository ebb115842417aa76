/*
 * Declares one synchronous OS check whose bool outcome comes wrapped in a TryResult.
 */
using Library.Infrastructure;

namespace Library.Logic.Windows8And10Detector
{
    public interface IWindows8And10Detector
    {
        #region Public methods

        TryResult<bool> IsWindows8Or10();

        #endregion
    }
}
