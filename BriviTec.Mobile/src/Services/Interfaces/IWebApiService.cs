/*
 * Declares generic asynchronous web API calls whose results are typed as T.
 */
using System.Threading.Tasks;

namespace BriviTec.Mobile.Services.Interfaces
{
    /// <summary>
    /// Service class for managing Web api requests
    /// </summary>
    public interface IWebApiService
    {
        Task<T> PostWebDataAsync<T>(object obj, string methodName, string param = "");
        Task<T> GetWebDataAsync<T>(string methodName, string param = "");
        /// <summary>
        /// Unlike the other overloads, it takes a custom base URL and requires the details
        /// argument.
        /// </summary>
        Task<T> PostWebDataAsync<T>(object obj, string customBaseUrl, string methodName, string details);
        Task<T> PostWebBinaryDataAsync<T>(byte[] payload, string methodName, string param = "");
    }
}
