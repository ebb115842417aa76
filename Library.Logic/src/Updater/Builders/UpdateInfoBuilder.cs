/*
 * Turns an update API response into an UpdateInfo by parsing both version strings through the
 * injected version builder, turning HTML line breaks into newlines, and resolving the image and
 * download paths against the base URL.
 */
using System;
using Library.Api.Update.Responses;
using Library.Infrastructure.Extensions;
using Library.Logic.Updater.Models;

namespace Library.Logic.Updater.Builders
{
    public class UpdateInfoBuilder : IUpdateInfoBuilder
    {
        private readonly IVersionInfoBuilder _versionInfoBuilder;

        public UpdateInfoBuilder(IVersionInfoBuilder versionInfoBuilder)
        {
            _versionInfoBuilder = versionInfoBuilder;
        }

        public UpdateInfo Build(UpdateResponse update, string baseUrl)
        {
            if (update == null)
            {
                return null;
            }

            const string lineBreak = "<br>";
            const string newLine = "\n";

            // The base must parse as an absolute URI, or this constructor throws
            // UriFormatException.
            var uri = new Uri(baseUrl.EmptyIfNull());

            return new UpdateInfo(
                _versionInfoBuilder.Build(update.Version),
                _versionInfoBuilder.Build(update.LastCriticalVersion),
                update.Description?.Replace(lineBreak, newLine) ?? string.Empty,
                update.EnglishDescription?.Replace(lineBreak, newLine) ?? string.Empty,
                new Uri(uri, update.Image).ToString(),
                new Uri(uri, update.Path).ToString());
        }
    }
}
