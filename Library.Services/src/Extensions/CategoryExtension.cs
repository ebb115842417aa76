using System;
using Library.Api.Categories.Responses;
using Library.Domain.DTO;
using Library.Domain.Enums;
using Library.Infrastructure.Extensions;

namespace Library.Services.Extensions
{
    public static class CategoryExtension
    {
        /// <summary>
        /// Unrecognised category type text falls back to CategoryType.Common, so such categories are
        /// treated as common categories.
        /// </summary>
        public static CategoryDto ToDto(this CategoryResponse category)
        {
            return new CategoryDto()
            {
                Id = category.Id,
                Name = category.Name,
                EnglishName = category.EnglishName,
                CategoryId = category.CategoryId,
                UserIndex = category.UserIndex,
                Type = category.Type.ToEnum(defaultValue: CategoryType.Common),
                Score = category.Score,
            };
        }
    }
}
