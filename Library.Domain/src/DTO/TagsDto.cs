/*
 * A tag name with its English form.
 */
using System.Runtime.CompilerServices;

namespace Library.Domain.DTO
{
    public class TagsDto
    {
        public string Name { get; set; }

        public string EnglishName { get; set; }
    }
}
