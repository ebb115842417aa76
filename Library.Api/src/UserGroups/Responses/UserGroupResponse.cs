/*
 * Data holder for a user group's Id, Name and IsActive flag.
 */
namespace Library.Api.UserGroups.Responses
{
    public class UserGroupResponse
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
    }
}
