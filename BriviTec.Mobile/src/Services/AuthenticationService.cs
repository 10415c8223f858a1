/*
 * Logs a user in against the web API. It builds a login payload that carries a device-derived id,
 * serializes it to JSON, base64-encodes it and posts it as a path segment to the "mobile-auth"
 * endpoint. A response counts as success when its description contains "successfully" in any
 * letter case. On success the response is stored through the data store service, and the device id
 * and the authenticated flag are written to app settings.
 */
using System;
using System.Threading.Tasks;
using BriviTec.Mobile.Extensions;
using BriviTec.Mobile.Models;
using BriviTec.Mobile.Models.Dtos;
using BriviTec.Mobile.Services.Interfaces;
using BriviTec.Mobile.Settings.Interfaces;
using Newtonsoft.Json;
using Plugin.DeviceInfo.Abstractions;

namespace BriviTec.Mobile.Services
{
    public class AuthenticationService : IAuthenticationService
    {
        readonly IAppSettings _appSettings;
        readonly IWebApiService _webApiService;
        readonly IDeviceInfo _deviceInfo;
        readonly IDataStoreService _dataStoreService;

        public AuthenticationService(
            IAppSettings appSettings,
            IWebApiService webApiService,
            IDeviceInfo deviceInfo,
            IDataStoreService dataStoreService)
        {
            _appSettings = appSettings;
            _webApiService = webApiService;
            _deviceInfo = deviceInfo;
            _dataStoreService = dataStoreService;
        }

        /// <summary>
        /// Returns true on success and otherwise throws, so it never returns false. The login view
        /// model toasts the exception message, which makes the server's description the error the
        /// user sees.
        /// </summary>
        public async Task<bool> AuthenticateUser(string userName, string password)
        {
            // The same id is sent as the serial number and, after a successful login, saved as
            // GeneratedAppId, so both hold one value.
            var deviceId = _deviceInfo.GenerateAppId();

            #region Payload

            var payload = new LoginDto
            {
                Data = new LoginData
                {
                    SerialNumber = deviceId,
                    AuthType = "0",
                    Username = userName,
                    Password = password
                }
            };

            var jsonPayload = JsonConvert.SerializeObject(payload);
            var base64Payload = jsonPayload.ToBase64();

            #endregion

            var webData = await _webApiService
                .PostWebDataAsync<ApiRequestResult>(
                    null,
                    "mobile-auth",
                    $"/{base64Payload}");

            // A null description becomes a failure with a generic message, because it can never
            // contain the success word. For example, "User logged in successfully" passes, while
            // "Invalid password" is thrown with that text.
            var descr = webData.Description ?? "Something went wrong!";

            if (!descr.ToLower().Contains("successfully"))
            {
                throw new Exception(descr);
            }

            // The data and settings are written only after the success check passes, so a rejected
            // login leaves both unchanged.
            await _dataStoreService.SaveData(webData);

            _appSettings.GeneratedAppId = deviceId;
            _appSettings.IsAuthenticated = true;

            return true;
        }
    }
}
