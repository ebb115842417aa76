/*
 * Whether a handled exception is reported to tracking.
 */
namespace Library.Logic.ExceptionHandler.Models
{
    public enum TrackingMode
    {
        Enabled,
        Disabled,
    }
}
