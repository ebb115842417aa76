/*
 * Data holder for a user's public profile: id, two name fields, public address and status, and
 * four image URLs covering three avatar sizes and a cover.
 */
namespace Library.Api.Users.Responses
{
    public class UserPublicPropertiesResponse
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string PublicName { get; set; }
        public string PublicAddress { get; set; }
        public string PublicStatus { get; set; }
        public string IconAvatarUrl { get; set; }
        public string SmallAvatarUrl { get; set; }
        public string LargeAvatarUrl { get; set; }
        public string CoverUrl { get; set; }
    }
}
