using Library.Domain.DTO;
using Library.Domain.Entities;
using Library.Domain.Models;
using System.Collections.Generic;

namespace Library.Data.Extensions
{
    public static class CollectionExtensions
    {
        public static Collection ToEntity(this CollectionDto item)
        {
            return new Collection
            {
                Id = item.Id,
                Name = item.Name,
                IsFixed = item.IsFixed,
                IsShareLocked = item.IsShareLocked,
                IsAddItemLocked = item.IsAddItemLocked,
                IsDeleteItemLocked = item.IsDeleteItemLocked,
                CanBeShared = item.CanBeShared,
                CreatedAt = item.CreatedAt,
                UpdatedAt = item.UpdatedAt,
                OwnerName = item.OwnerName,
            };
        }

        public static Collection ToEntity(this CollectionItem item)
        {
            return new Collection
            {
                Id = item.Id,
                Name = item.Name,
                IsFixed = item.IsFixed,
                IsShareLocked = item.IsShareLocked,
                IsAddItemLocked = item.IsAddItemLocked,
                IsDeleteItemLocked = item.IsDeleteItemLocked,
                CanBeShared = item.CanBeShared,
                CreatedAt = item.CreatedAt,
                UpdatedAt = item.UpdatedAt,
                OwnerName = item.OwnerName,
            };
        }

        public static CollectionItem ToModel(this Collection item, IEnumerable<CollectionModelItem> items, bool isCanBeActivated)
        {
            return new CollectionItem
            {
                Id = item.Id,
                Name = item.Name,
                IsFixed = item.IsFixed,
                IsShareLocked = item.IsShareLocked,
                IsAddItemLocked = item.IsAddItemLocked,
                IsDeleteItemLocked = item.IsDeleteItemLocked,
                CanBeShared = item.CanBeShared,
                CreatedAt = item.CreatedAt,
                UpdatedAt = item.UpdatedAt,
                OwnerName = item.OwnerName,
                Items = new System.Collections.ObjectModel.ObservableCollection<CollectionModelItem>(items),
                IsCanBeActivated = isCanBeActivated
            };
        }
    }
}
