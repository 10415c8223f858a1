/*
 * Shapes a login payload as one "data" object whose camelCase keys (serialNumber, authType,
 * username, password) are set by attribute, not taken from the C# names.
 */
using Newtonsoft.Json;

namespace BriviTec.Mobile.Models.Dtos
{
    public class LoginDto
    {
        [JsonProperty("data")]
        public LoginData Data { get; set; }
    }

    public class LoginData
    {
        [JsonProperty("serialNumber")]
        public string SerialNumber { get; set; }

        [JsonProperty("authType")]
        public string AuthType { get; set; }

        [JsonProperty("username")]
        public string Username { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }
    }
}
