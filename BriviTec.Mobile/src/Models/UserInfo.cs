/*
 * User profile fields held as plain properties.
 */
using Newtonsoft.Json;

namespace BriviTec.Mobile.Models
{
    public class UserInfo
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Gender { get; set; }
        public string Group { get; set; }

        /// <summary>
        /// Only this property has a JSON name, so it reads and writes as "occupation"; the others
        /// use their C# names.
        /// </summary>
        [JsonProperty("occupation")]
        public string SpecifyOccupation { get; set; }
    }
}
