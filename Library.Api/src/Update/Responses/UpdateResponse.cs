/*
 * Data holder for what UpdateApi.GetUpdateInfoAsync returns: two version strings, two
 * descriptions, an image and a path.
 */
namespace Library.Api.Update.Responses
{
    public class UpdateResponse
    {
        public string Version { get; set; }

        public string LastCriticalVersion { get; set; }

        public string Description { get; set; }
        
        public string EnglishDescription { get; set; }

        public string Image { get; set; }

        public string Path { get; set; }
    }
}
