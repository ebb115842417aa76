/*
 * Turns an API item response into the domain ItemDto in a single stateless pass, so it can be
 * called on any response in any order. Plain fields are copied unchanged, while enum text,
 * material lists, images and custom texture properties go through conversion helpers before
 * landing on the DTO.
 */
using System;
using System.Linq;
using Library.Api.Items.Responses;
using Library.Domain.DTO;
using Library.Domain.Models;
using Library.Infrastructure.Extensions;

namespace Library.Services.Extensions
{
    public static class ItemExtension
    {
        /// <summary>
        /// Maps an item response to its DTO. Nullable strings and lists become empty, and unknown
        /// enum text falls back to a default, so the DTO tolerates partial server data.
        /// </summary>
        public static ItemDto ToDto(this ItemResponse item)
        {
            // A null item throws at the first property read. Name, EnglishName and Hash are copied
            // as given, with no null replacement, unlike Url and Description. Materials are
            // checked with IsEnumDefined before converting and then sorted by enum value, so
            // server order does not matter and duplicates stay. CustomProps is always a new
            // object: when the response has none, every field is null, and TextureFiles stays null
            // rather than empty, unlike Dimensions and AdditionalImages. A null entry inside
            // TextureFiles is kept as a file DTO with all fields null.
            return new ItemDto()
            {
                Id = item.Id,
                Name = item.Name,
                EnglishName = item.EnglishName,
                Url = item.Url.EmptyIfNull(),
                VendorId = item.VendorId,
                ItemType = item.ItemType.ToEnum(defaultValue: ItemType.Unknown),
                ItemForm = item.ItemForm.ToEnum(defaultValue: ItemForm.None),
                ItemRender = item.ItemRender.ToEnum(defaultValue: ItemRender.Unknown),
                ItemMapping = item.ItemMapping.ToEnum(defaultValue: ItemMapping.Other),
                ItemMaterials = item.ItemMaterials
                    .EmptyIfNull()
                    .Where(material => material.IsEnumDefined<ItemMaterial>())
                    .Select(material => material.ToEnum<ItemMaterial>())
                    .OrderBy(material => material)
                    .ToArray(),
                CategoryId = item.CategoryId,
                Description = item.Description.EmptyIfNull(),
                ForRegistered = item.ForRegistered,
                IsProfessional = item.IsProfessional,
                IsActive = item.IsActive,
                IsOnModeration = item.IsOnModeration,
                IsOwned = item.IsOwned,
                CreatedAt = item.CreatedAt,
                CreatedBy = item.CreatedBy,
                Version = item.Version,
                Hash = item.Hash,
                Price = item.Price,
                Size = item.Size,
                Dimensions = item.Dimensions ?? Array.Empty<float>(),
                Grade = item.Grade,
                TrianglesNumber = item.TrianglesNumber,
                Touches = item.Touches,
                AdditionalImages = item.Images
                    .EmptyIfNull()
                    .Select(i => i.ToDto())
                    .ToArray(),
                CustomProps = new ItemCustomPropsDto
                {
                    SuggestedVendorName = item.CustomProps?.SuggestedVendorName,
                    SuggestedCategoryName = item.CustomProps?.SuggestedCategoryName,
                    RejectedDescription = item.CustomProps?.RejectedDescription,
                    TextureImageDepth = item.CustomProps?.TextureImageDepth,
                    TextureImageWidth = item.CustomProps?.TextureImageWidth,
                    TextureImageHeight = item.CustomProps?.TextureImageHeight,
                    TextureType = item.CustomProps?.TextureType?
                        .ToEnum(defaultValue: ItemTextureType.Unknown),
                    TextureFiles = item.CustomProps?.TextureFiles?
                        .Select(file => new ItemCustomPropsTextureFileDto
                        {
                            Sort = file?.Sort,
                            FileName = file?.FileName,
                            ImageDepth = file?.ImageDepth,
                            TextureType = file?.TextureType?
                                .ToEnum(defaultValue: ItemTextureType.Unknown),
                        })
                        .ToArray()
                }
            };
        }
    }
}
