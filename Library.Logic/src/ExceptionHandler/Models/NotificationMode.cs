/*
 * Whether a handled exception is shown to the user or kept quiet.
 */
namespace Library.Logic.ExceptionHandler.Models
{
    public enum NotificationMode
    {
        Notify,
        Suppress,
    }
}
