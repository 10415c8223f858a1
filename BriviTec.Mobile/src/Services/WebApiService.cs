/*
 * Sends HTTP requests to the app's web API and turns each JSON response body into the requested
 * type. Every method builds its URL by joining a base address, the method name and an optional
 * suffix. Each call sends through a fresh HttpClient over the shared injected handler and streams
 * the response into one reused Json.NET serializer.
 */
using BriviTec.Mobile.Constants;
using BriviTec.Mobile.Services.Interfaces;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BriviTec.Mobile.Services
{
    public class WebApiService : IWebApiService
    {
        /// <summary>
        /// The PNF_API_BASE_URI environment variable, when set, replaces the base, so a run can
        /// point the app at another server.
        /// </summary>
        private static string WEBMETHODS_BASE_URL
            => Environment.GetEnvironmentVariable("PNF_API_BASE_URI") ?? ApiConstants.BaseUri;

        /// <summary>
        /// One handler is shared by every HttpClient this service creates, and outlives them.
        /// </summary>
        private readonly ModernHttpClient.NativeMessageHandler _httpMessageHandler;
        private readonly JsonSerializer _serializer = new JsonSerializer();

        public WebApiService(ModernHttpClient.NativeMessageHandler httpMessageHandler)
        {
            _httpMessageHandler = httpMessageHandler;
        }

        public async Task<T> PostWebDataAsync<T>(object obj, string methodName, string param = "")
        {
            using (var client = GetHttpClient())
            {
                // Json.NET writes a null obj as the literal null, so callers that pass null, as
                // the sync service does, still send a JSON body.
                var content = new StringContent(JsonConvert.SerializeObject(obj), Encoding.UTF8, "application/json");

                // Plain concatenation adds no separator, so the base must end in one or the method
                // name must start with one; the base is re-read on each call, so a changed
                // environment variable applies from the next request.
                var response = await client.PostAsync($"{WEBMETHODS_BASE_URL}{methodName}{param ?? string.Empty}",
                    content);
                // The body is deserialized without a status check, so the caller gets whatever the
                // server returned, read as T.
                using (var stream = await response.Content.ReadAsStreamAsync())
                using (var streamReader = new StreamReader(stream))
                using (var reader = new JsonTextReader(streamReader))
                {
                    return _serializer.Deserialize<T>(reader);
                }
            }
        }

        public async Task<T> GetWebDataAsync<T>(string methodName, string param = "")
        {
            using (var client = GetHttpClient())
            {
                // Unlike the POST overloads, a null param needs no coalescing here, because
                // interpolation renders null as empty.
                var response = await client.GetAsync($"{WEBMETHODS_BASE_URL}{methodName}{param}");

                using (var stream = await response.Content.ReadAsStreamAsync())
                using (var streamReader = new StreamReader(stream))
                using (var reader = new JsonTextReader(streamReader))
                {
                    return _serializer.Deserialize<T>(reader);
                }
            }
        }

        public async Task<T> PostWebDataAsync<T>(object obj, string customBaseUrl, string methodName, string details)
        {
            using (var client = GetHttpClient())
            {
                var content = new StringContent(JsonConvert.SerializeObject(obj), Encoding.UTF8, "application/json");

                // This overload bypasses both the environment override and the configured base,
                // using customBaseUrl exactly as given.
                var response = await client.PostAsync($"{customBaseUrl}{methodName}{details ?? string.Empty}",
                    content);
                using (var stream = await response.Content.ReadAsStreamAsync())
                using (var streamReader = new StreamReader(stream))
                using (var reader = new JsonTextReader(streamReader))
                {
                    return _serializer.Deserialize<T>(reader);
                }
            }
        }

        public async Task<T> PostWebBinaryDataAsync<T>(byte[] payload, string methodName, string param = "")
        {
            using (var client = GetHttpClient())
            {
                // The bytes are sent as they are, and no Content-Type header is set here.
                var response = await client.PostAsync($"{WEBMETHODS_BASE_URL}{methodName}{param ?? string.Empty}",
                    new ByteArrayContent(payload));
                using (var stream = await response.Content.ReadAsStreamAsync())
                using (var streamReader = new StreamReader(stream))
                using (var reader = new JsonTextReader(streamReader))
                {
                    return _serializer.Deserialize<T>(reader);
                }
            }
        }

        private HttpClient GetHttpClient()
        {
            // Passing false keeps the handler alive when the using block disposes the client, so
            // the shared handler stays usable for the next request.
            return new HttpClient(_httpMessageHandler, false);
        }
    }
}
