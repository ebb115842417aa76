/*
 * Stores a category with Type as a plain int; CategoryDto carries it as the CategoryType enum,
 * whose values are 0, 10 and 20.
 */
using System.Runtime.CompilerServices;

namespace Library.Domain.Entities
{
    public class Category
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string EnglishName { get; set; }

        public int? CategoryId { get; set; }

        public int? UserIndex { get; set; }

        public int Type { get; set; }
    }
}
