/*
 * Parses a dotted version string into four integer parts and fills any absent part with zero.
 */
using System;
using Library.Infrastructure.Extensions;
using Library.Logic.Updater.Models;

namespace Library.Logic.Updater.Builders
{
    public class VersionInfoBuilder : IVersionInfoBuilder
    {
        public VersionInfo Build(string version)
        {
            if (version.IsNullOrWhiteSpace())
            {
                throw new ArgumentException("Version string is null or empty");
            }

            var splittedVersion = version.Split('.');
            var major = splittedVersion.Length > 0 ? splittedVersion[0] : "0";
            var minor = splittedVersion.Length > 1 ? splittedVersion[1] : "0";
            var build = splittedVersion.Length > 2 ? splittedVersion[2] : "0";
            var revision = splittedVersion.Length > 3 ? splittedVersion[3] : "0";

            // int.Parse throws FormatException on any non-numeric or empty part, such as "1..2" or
            // "1.0-beta".
            return new VersionInfo(int.Parse(major), int.Parse(minor), int.Parse(build), int.Parse(revision));
        }
    }
}
