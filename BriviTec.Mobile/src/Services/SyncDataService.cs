/*
 * Sends the app's generated id to the server's sync method and stores the returned result locally,
 * throwing instead when the server does not report success.
 */
using BriviTec.Mobile.Extensions;
using BriviTec.Mobile.Models.Dtos;
using BriviTec.Mobile.Services.Interfaces;
using BriviTec.Mobile.Settings.Interfaces;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace BriviTec.Mobile.Services
{
    public class SyncDataService : ISyncDataService
    {
        private readonly IAppSettings _appSettings;
        private readonly IWebApiService _webApiService;
        private readonly IDataStoreService _dataStoreService;

        public SyncDataService(IAppSettings appSettings,
            IWebApiService webApiService,
            IDataStoreService dataStoreService)
        {
            _appSettings = appSettings;
            _webApiService = webApiService;
            _dataStoreService = dataStoreService;
        }

        public async Task Sync()
        {
            var id = _appSettings.GeneratedAppId;
            var dataDto = new SyncDto
            {
                Data = new SyncData
                {
                    SerialNumber = id
                }
            };
            // The payload travels as a URL path segment: the JSON is encoded by the ToBase64
            // extension, while the request body is the serialized null.
            var dataDtoBase64 = JsonConvert.SerializeObject(dataDto).ToBase64();
            var result = await _webApiService.PostWebDataAsync<ApiRequestResult>(null, "sync",
                $"/{dataDtoBase64}");
            var description = result.Description ?? "Something went wrong!";
            
            // Success is judged only by a case-insensitive "successfully" in the description; a
            // missing description becomes the generic message and is thrown, so nothing is saved.
            if (!description.ToLower().Contains("successfully"))
            {
                throw new Exception(description);
            }

            //save
            await _dataStoreService.SaveData(result);
        }
    }
}
