using Library.Domain.DTO;
using Library.Domain.Entities;
using Library.Domain.Models;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.Linq;

namespace Library.Data.Extensions
{
    /// <summary>
    /// Maps items between the server's DTO, the stored row (lists and objects as JSON) and the observable model.
    /// </summary>
    public static class ItemExtensions
    {
        public static Item ToEntity(this ItemDto item, ItemState state)
        {
            return new Item
            {
                Id = item.Id,
                Name = item.Name,
                EnglishName = item.EnglishName,
                Url = item.Url,
                VendorId = item.VendorId,
                ItemType = (int)item.ItemType,
                ItemForm = (int)item.ItemForm,
                ItemRender = (int)item.ItemRender,
                ItemMapping = (int)item.ItemMapping,
                ItemMaterials = JsonConvert.SerializeObject(item.ItemMaterials),
                CategoryId = item.CategoryId,
                Description = item.Description,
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
                Dimensions = JsonConvert.SerializeObject(item.Dimensions),
                Grade = item.Grade,
                TrianglesNumber = item.TrianglesNumber,
                State = (int)state,
                Touches = item.Touches,
                AdditionalImages = JsonConvert.SerializeObject(item.AdditionalImages),
                CustomProps = JsonConvert.SerializeObject(item.CustomProps)
            };
        }

        public static Item ToEntity(this ModelItem item)
        {
            return new Item
            {
                Id = item.Id,
                Name = item.Name,
                EnglishName = item.EnglishName,
                Url = item.Url,
                VendorId = item.Vendor?.Id ?? 0,
                ItemType = (int)item.Type,
                ItemForm = (int)item.ItemForm,
                ItemRender = (int)item.ItemRender,
                ItemMapping = (int)item.ItemMapping,
                ItemMaterials = JsonConvert.SerializeObject(item.ItemMaterials),
                CategoryId = item.Category?.Id ?? 0,
                Description = item.Description,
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
                Dimensions = JsonConvert.SerializeObject(item.Dimensions),
                Grade = item.Grade,
                TrianglesNumber = item.TrianglesNumber,
                State = (int)item.State,
                Touches = item.Touches,
                AdditionalImages = JsonConvert.SerializeObject(item.AdditionalImages.Select(image => new ImageDto { Id = image.Id, Sort = image.Sort })),
                CustomProps = JsonConvert.SerializeObject(item.CustomProps)
            };
        }

        /// <summary>
        /// Sets the model's values from the stored row; the vendor and category are the cached ones of its ids.
        /// </summary>
        public static void ApplyTo(this Item item, ModelItem model, VendorItem vendor, CategoryItem category)
        {
            model.Id = item.Id;
            model.Name = item.Name;
            model.EnglishName = item.EnglishName;
            model.Url = item.Url;
            model.Vendor = vendor;
            model.Type = (ItemType)item.ItemType;
            model.ItemForm = (ItemForm)item.ItemForm;
            model.ItemRender = (ItemRender)item.ItemRender;
            model.ItemMapping = (ItemMapping)item.ItemMapping;
            model.ItemMaterials = new ObservableCollection<ItemMaterial>(JsonConvert.DeserializeObject<ItemMaterial[]>(item.ItemMaterials ?? "null") ?? new ItemMaterial[0]);
            model.Category = category;
            model.Description = item.Description;
            model.ForRegistered = item.ForRegistered;
            model.IsProfessional = item.IsProfessional;
            model.IsActive = item.IsActive;
            model.IsOnModeration = item.IsOnModeration;
            model.IsOwned = item.IsOwned;
            model.Version = item.Version;
            model.State = (ItemState)item.State;
            model.Price = item.Price;
            model.Hash = item.Hash;
            model.Size = item.Size;
            model.Grade = item.Grade;
            model.TrianglesNumber = item.TrianglesNumber;
            model.Dimensions = JsonConvert.DeserializeObject<float[]>(item.Dimensions ?? "null");
            model.CustomProps = JsonConvert.DeserializeObject<ItemCustomProps>(item.CustomProps ?? "null");
            model.Touches = item.Touches;
            model.CreatedAt = item.CreatedAt;
            model.CreatedBy = item.CreatedBy;
            model.AdditionalImages = new ObservableCollection<ItemImage>((JsonConvert.DeserializeObject<ImageDto[]>(item.AdditionalImages ?? "null") ?? new ImageDto[0])
                .Select(image => new ItemImage { Id = image.Id, Sort = image.Sort }));
        }
    }
}
