/*
 * Copies a ComplaintResponse field by field into a ComplaintDto; Type is assigned as it is, with
 * no ToEnum conversion or default value applied.
 */
using Library.Api.Complaints.Responses;
using Library.Domain.DTO;

namespace Library.Services.Extensions
{
    public static class ComplaintExtensions
    {
        public static ComplaintDto ToDto(this ComplaintResponse complaint)
        {
            return new ComplaintDto
            {
                Id = complaint.Id,
                ItemId = complaint.ItemId,
                UserId = complaint.UserId,
                Type = complaint.Type,
                Description = complaint.Description,
            };
        }
    }
}
