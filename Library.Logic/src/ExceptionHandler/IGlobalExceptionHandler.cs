/*
 * Contract for a one-time setup of application-wide exception handling.
 */
namespace Library.Logic.ExceptionHandler
{
    public interface IGlobalExceptionHandler
    {
        void Initialize();
    }
}
