/*
 * Declares an asynchronous check of a user name and password that yields a bool.
 */
using System.Threading.Tasks;

namespace BriviTec.Mobile.Services.Interfaces
{
    public interface IAuthenticationService
    {
        Task<bool> AuthenticateUser(string userName, string password);
    }
}
