/*
 * One tag with a Name and EnglishName, the same name pair that categories and items carry.
 */
using Library.Api.Base;

namespace Library.Api.Items.Responses
{
    public class TagsResponse
    {
        public string Name { get; set; }
        public string EnglishName { get; set; }
    }
}
