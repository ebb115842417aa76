/*
 * Carries the details of a failed HTTP call: the URL, raw body, status code and headers. A generic
 * subclass adds the deserialized body.
 */
using System;
using System.Linq;
using System.Net;

namespace Library.Api.Abstract
{
    public class SendRequestException<TData> : SendRequestException
    {
        /// <summary>
        /// In ApiBase this is the failed response's deserialized body, which is default when there
        /// was no content.
        /// </summary>
        public TData Data { get; }

        public SendRequestException(Uri uri, string content, HttpStatusCode statusCode, ILookup<string, object> headers, TData data)
            : base(uri, content, statusCode, headers)
        {
            Data = data;
        }
    }

    public class SendRequestException : Exception
    {
        public Uri Uri { get; }

        public string Content { get; }

        public HttpStatusCode StatusCode { get; }

        public ILookup<string, object> Headers { get; }

        public SendRequestException(Uri uri, string content, HttpStatusCode statusCode, ILookup<string, object> headers)
            : base($"Send request failed. Url: {uri}, StatusCode: {statusCode}")
        {
            Uri = uri;
            Content = content;
            StatusCode = statusCode;
            Headers = headers;
        }
    }
}
