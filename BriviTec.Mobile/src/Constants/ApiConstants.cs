/*
 * Holds the web API base URI constant, which ends in a slash.
 */
namespace BriviTec.Mobile.Constants
{
    public class ApiConstants
    {
        public const string BaseUri = "https://pnf-api.example/api/";
    }
}
