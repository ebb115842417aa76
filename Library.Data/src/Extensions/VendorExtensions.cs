using Library.Domain.DTO;
using Library.Domain.Entities;
using Library.Domain.Models;

namespace Library.Data.Extensions
{
    /// <summary>
    /// Represents a class to extend <see cref="VendorItem"/>.
    /// </summary>
    public static class VendorExtensions
    {
        /// <summary>
        /// Creates the model from the DB entity.
        /// </summary>
        /// <param name="item">The entity.</param>
        public static VendorItem ToModel(this Vendor item)
        {
            // The entity must not be null. All five fields are copied one to one; when a field is
            // added to VendorItem, this mapping and the two below need the same change, or the new
            // value is silently dropped.
            return new VendorItem
            {
                Id = item.Id,
                Name = item.Name,
                EnglishName = item.EnglishName,
                Url = item.Url,
                Touches = item.Touches
            };
        }

        /// <summary>
        /// Creates the model from the DTO object.
        /// </summary>
        /// <param name="item">The DTO object.</param>
        public static VendorItem ToModel(this VendorDto item)
        {
            // The DTO must not be null; it maps to the same fields as the entity overload above.
            return new VendorItem
            {
                Id = item.Id,
                Name = item.Name,
                EnglishName = item.EnglishName,
                Url = item.Url,
                Touches = item.Touches
            };
        }

        /// <summary>
        /// Creates the entity from the DTO object.
        /// </summary>
        /// <param name="item">The DTO object.</param>
        public static Vendor ToEntity(this VendorDto item)
        {
            // The Id is taken from the DTO unchanged, so the resulting entity keeps whatever
            // identity the DTO carries.
            return new Vendor
            {
                Id = item.Id,
                Name = item.Name,
                EnglishName = item.EnglishName,
                Url = item.Url,
                Touches = item.Touches
            };
        }
    }
}
