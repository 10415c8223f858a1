/*
 * Shapes a registration payload as a JSON object with one "data" member holding nine user fields
 * under camelCase keys fixed by attributes. UserInfo carries the same user fields, but its
 * occupation property is named SpecifyOccupation and its user name property is UserName.
 */
using Newtonsoft.Json;

namespace BriviTec.Mobile.Models.Dtos
{
    public class RegistrationDto
    {
        [JsonProperty("data")]
        public RegistrationData Data { get; set; }
    }

    public class RegistrationData
    {
        [JsonProperty("username")]
        public string Username { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("middleName")]
        public string MiddleName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("gender")]
        public string Gender { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("group")]
        public string Group { get; set; }

        [JsonProperty("occupation")]
        public string Occupation { get; set; }
    }
}
