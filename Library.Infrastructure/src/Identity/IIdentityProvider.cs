using System.Threading.Tasks;

namespace Library.Infrastructure.Identity
{
    public interface IIdentityProvider
    {
        /// <summary>
        /// An id of this machine that stays the same between runs.
        /// </summary>
        Task<string> GetHardwareIdAsync();
    }
}
