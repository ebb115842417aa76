using System.Threading.Tasks;
using Library.Infrastructure;
using Library.Logic.Users.Models;

namespace Library.Logic.Users
{
    public interface IUserProvider
    {
        /// <summary>
        /// The signed-in user of the settings' token.
        /// </summary>
        Task<TryResult<UserInfo>> GetUserInfoAsync();
    }
}
