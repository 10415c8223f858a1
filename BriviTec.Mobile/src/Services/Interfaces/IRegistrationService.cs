using BriviTec.Mobile.Models;
using System.Threading.Tasks;

namespace BriviTec.Mobile.Services.Interfaces
{
    /// <summary>
    /// Performs users registration tasks
    /// </summary>
    public interface IRegistrationService
    {
        /// <summary>
        /// Registers a new user
        /// </summary>
        /// <param name="user">user info</param>
        Task RegisterNewUser(UserInfo user);
    }
}
