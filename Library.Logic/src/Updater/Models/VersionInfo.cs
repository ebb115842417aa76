using System;

namespace Library.Logic.Updater.Models
{
    /// <summary>
    /// A version a.b.c.d, ordered part by part.
    /// </summary>
    public class VersionInfo : IComparable<VersionInfo>
    {
        public VersionInfo(int major, int minor, int build, int revision)
        {
            Major = major;
            Minor = minor;
            Build = build;
            Revision = revision;
        }

        public int Major { get; }

        public int Minor { get; }

        public int Build { get; }

        public int Revision { get; }

        public int CompareTo(VersionInfo other) =>
            other is null ? 1 : new Version(Major, Minor, Build, Revision).CompareTo(new Version(other.Major, other.Minor, other.Build, other.Revision));

        public static bool operator >(VersionInfo left, VersionInfo right) => Compare(left, right) > 0;

        public static bool operator <(VersionInfo left, VersionInfo right) => Compare(left, right) < 0;

        public override string ToString() => $"{Major}.{Minor}.{Build}.{Revision}";

        private static int Compare(VersionInfo left, VersionInfo right) => left is null ? (right is null ? 0 : -1) : left.CompareTo(right);
    }
}
