/*
 * Carries a category between layers; unlike the Category entity, Type is the CategoryType enum,
 * and a nullable Score is added.
 */
using Library.Domain.Enums;
using System.Runtime.CompilerServices;

namespace Library.Domain.DTO
{
    public class CategoryDto
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string EnglishName { get; set; }

        public int? CategoryId { get; set; }

        public int? UserIndex { get; set; }

        public CategoryType Type { get; set; }

        public double? Score { get; set; }
    }
}
