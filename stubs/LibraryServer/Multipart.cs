// Stand-in for the product's web API server: reads the multipart/form-data bodies of its upload routes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace LibraryServer
{
    /// <summary>
    /// One part of a multipart body: a field (no file name) or a file.
    /// </summary>
    public sealed class Part
    {
        public string Name;
        public string FileName;
        public byte[] Content;

        public string Text => Encoding.UTF8.GetString(Content);
    }

    public static class Multipart
    {
        public static List<Part> Parse(byte[] body, string contentType)
        {
            var boundary = Regex.Match(contentType ?? "", "boundary=\"?([^\";]+)\"?").Groups[1].Value;
            var parts = new List<Part>();
            if (boundary.Length == 0) return parts;

            var delimiter = Encoding.ASCII.GetBytes("--" + boundary);
            var start = IndexOf(body, delimiter, 0);
            while (start >= 0)
            {
                var headersStart = start + delimiter.Length + 2;
                var next = IndexOf(body, delimiter, headersStart);
                if (next < 0) break;

                var headersEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), headersStart);
                var headers = Encoding.UTF8.GetString(body, headersStart, headersEnd - headersStart);
                var contentStart = headersEnd + 4;
                parts.Add(new Part
                {
                    Name = Regex.Match(headers, "name=\"?([^\";\r\n]+)\"?").Groups[1].Value,
                    FileName = Regex.Match(headers, "filename=\"?([^\";\r\n]+)\"?") is { Success: true } file ? file.Groups[1].Value : null,
                    Content = body.Skip(contentStart).Take(next - 2 - contentStart).ToArray()
                });
                start = next;
            }

            return parts;
        }

        private static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (var i = from; i <= data.Length - pattern.Length; i++)
            {
                var j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j]) j++;
                if (j == pattern.Length) return i;
            }

            return -1;
        }
    }
}
