using BriviTec.Mobile.Models.Dtos;
using System.Threading.Tasks;

namespace BriviTec.Mobile.Services.Interfaces
{
    /// <summary>
    /// Provides methods for syncing offline data
    /// </summary>
    public interface ISyncDataService
    {
        /// <summary>
        /// Downloads data and stores it for offline use.
        /// </summary>
        Task Sync();
    }
}
