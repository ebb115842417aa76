using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using RestSharp;

namespace Library.Api.Extensions
{
    /// <summary>
    /// Adds a parameter or a file only when it is given; values are written with the invariant culture.
    /// </summary>
    public static class RestRequestExtensions
    {
        public static RestRequest AddQueryParameterIfNotNull<T>(this RestRequest request, string name, T value) =>
            value == null ? request : request.AddQueryParameter(name, ToInvariantString(value));

        /// <summary>
        /// Each value becomes its own query value under the same name.
        /// </summary>
        public static RestRequest AddQueryParametersIfNotNull<T>(this RestRequest request, string name, IEnumerable<T> values)
        {
            foreach (var value in values ?? Array.Empty<T>()) request.AddQueryParameterIfNotNull(name, value);
            return request;
        }

        public static RestRequest AddParameterIfNotNull<T>(this RestRequest request, string name, T value) =>
            value == null ? request : request.AddParameter(name, ToInvariantString(value));

        /// <summary>
        /// One form field per value under the same name; a null value is sent empty, so parallel lists keep their positions.
        /// </summary>
        public static RestRequest AddParametersIfNotNull<T>(this RestRequest request, string name, IEnumerable<T> values)
        {
            foreach (var value in values ?? Array.Empty<T>()) request.AddParameter(name, value == null ? string.Empty : ToInvariantString(value));
            return request;
        }

        public static RestRequest AddFileIfNotNull(this RestRequest request, string name, FileInfo file) =>
            file == null ? request : request.AddFile(name, file.FullName);

        public static RestRequest AddFilesIfNotNull(this RestRequest request, string name, IEnumerable<FileInfo> files)
        {
            foreach (var file in files ?? Array.Empty<FileInfo>()) request.AddFileIfNotNull(name, file);
            return request;
        }

        private static string ToInvariantString(object value) => Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
