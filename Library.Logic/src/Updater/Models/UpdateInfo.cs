/*
 * Mutable data holder for one available update, as filled by UpdateInfoBuilder: two parsed
 * versions, two release-note texts with newlines in place of <br>, and absolute image and download
 * URLs stored as strings.
 */
namespace Library.Logic.Updater.Models
{
    public class UpdateInfo
    {
        public VersionInfo Version { get; set; }
        public VersionInfo LastCriticalVersion { get; set; }
        public string Description { get; set; }
        public string EnglishDescription { get; set; }
        public string Image { get; set; }
        public string Path { get; set; }

        public UpdateInfo(
            VersionInfo version,
            VersionInfo lastCriticalVersion,
            string description,
            string englishDescription,
            string image,
            string path)
        {
            Version = version;
            LastCriticalVersion = lastCriticalVersion;
            Description = description;
            EnglishDescription = englishDescription;
            Image = image;
            Path = path;
        }
    }
}
