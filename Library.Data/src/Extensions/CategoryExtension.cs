using Library.Domain.DTO;
using Library.Domain.Entities;
using Library.Domain.Enums;
using Library.Domain.Models;
using Library.Infrastructure.Extensions;
using System;

namespace Library.Data.Extensions
{
    public static class CategoryExtension
    {
        public static CategoryItem ToModel(this Category category)
        {
            return new CategoryItem
            {
                Id = category.Id,
                Name = category.Name,
                EnglishName = category.EnglishName,
                CategoryId = category.CategoryId,
                UserIndex = category.UserIndex,
                Type = category.Type.ToEnum(CategoryType.Common)
            };
        }

        public static CategoryItem ToModel(this CategoryDto category)
        {
            return new CategoryItem
            {
                Id = category.Id,
                Name = category.Name,
                EnglishName = category.EnglishName,
                CategoryId = category.CategoryId,
                UserIndex = category.UserIndex,
                Type = category.Type
            };
        }

        public static Category ToEntity(this CategoryDto category)
        {
            return new Category
            {
                Id = category.Id,
                Name = category.Name,
                EnglishName = category.EnglishName,
                CategoryId = category.CategoryId,
                UserIndex = category.UserIndex,
                Type = (int)category.Type
            };
        }

        public static CategoryItem GetRootParent(this CategoryItem item)
        {
            if (item?.Parent != null)
            {
                return GetRootParent(item.Parent);
            }
            return item;
        }
    }
}
