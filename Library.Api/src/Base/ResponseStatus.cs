/*
 * Response outcome codes with fixed int values: Ok is 0, Error is 1.
 */
namespace Library.Api.Base
{
    public enum ResponseStatus : int
    {
        Ok = 0,
        Error = 1,
    }
}
