using BriviTec.Mobile.Models.Dtos;
using System.Threading.Tasks;

namespace BriviTec.Mobile.Services.Interfaces
{
    /// <summary>
    /// Stores downloaded information
    /// </summary>
    public interface IDataStoreService
    {
        /// <summary>
        /// Saves the APi result data to the offline database
        /// </summary>
        /// <param name="resultData"></param>
        Task SaveData(ApiRequestResult resultData);
    }
}
