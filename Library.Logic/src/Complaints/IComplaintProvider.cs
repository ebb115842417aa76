/*
 * Kinds of complaint about an item, and the contract for filing one and reading back the stored
 * complaint for an item.
 */
using Library.Domain.DTO;
using Library.Infrastructure;
using System.Threading.Tasks;

namespace Library.Logic.Complaints
{
    public enum ComplaintType
    {
        MissingFiles = 1,
        LowQuality = 2,
        NotWorking = 3,
        ViolatesCopyright = 4,
        IncorrectModelScale = 5,
        /// <summary>
        /// Set apart from the sequential values at 100, so new specific kinds can be added below
        /// it.
        /// </summary>
        Other = 100,
    }

    public interface IComplaintProvider
    {
        Task<TryResult> AddAsync(string itemId, ComplaintType type, string description);

        Task<TryResult<ComplaintDto>> GetAsync(string itemId);
    }
}
