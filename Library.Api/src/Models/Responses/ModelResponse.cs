/*
 * Holds the manifest fields read back by ModelsApi.GetManifestAsync; each field is a string.
 */
namespace Library.Api.Models.Responses
{
    public class ModelResponse
    {
        public string Name { get; set; }

        public string Url { get; set; }

        public string Updated { get; set; }

        public string HashSum { get; set; }
    }
}
