/*
 * Shapes a sync payload: a "data" object holding only serialNumber.
 */
using Newtonsoft.Json;

namespace BriviTec.Mobile.Models.Dtos
{
    public class SyncDto
    {
        [JsonProperty("data")]
        public SyncData Data { get; set; }
    }

    public class SyncData
    {
        [JsonProperty("serialNumber")]
        public string SerialNumber { get; set; }
    }
}
