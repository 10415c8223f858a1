/*
 * Declares app settings holding authentication state and a generated app identifier.
 */
namespace BriviTec.Mobile.Settings.Interfaces
{
    /// <summary>
    /// Application settings
    /// </summary>
    public interface IAppSettings
    {
        bool IsAuthenticated { get; set; }
        string GeneratedAppId { get; set; }
    }
}
