/*
 * Result envelope holding a status and error text, with Response<T> adding a typed Result.
 */
namespace Library.Api.Base
{
    public class Response
    {
        public ResponseStatus Status { get; set; }
        public string Error { get; set; }
    }

    public class Response<T> : Response
    {
        public T Result { get; set; }
    }
}
