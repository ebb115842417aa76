using Library.Api.Vendors.Responses;
using Library.Domain.DTO;

namespace Library.Services.Extensions
{
    public static class VendorExtensions
    {
        /// <summary>
        /// Copies vendor fields unchanged, including a null Url.
        /// </summary>
        public static VendorDto ToDto(this VendorResponse vendor)
        {
            return new VendorDto
            {
                Id = vendor.Id,
                Name = vendor.Name,
                EnglishName = vendor.EnglishName,
                Url = vendor.Url,
                Touches = vendor.Touches,
            };
        }
    }
}
