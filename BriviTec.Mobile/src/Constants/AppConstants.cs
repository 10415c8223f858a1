/*
 * Holds app-wide string constants: an application identifier and the formulary's display label.
 */
namespace BriviTec.Mobile.Constants
{
    public class AppConstants
    {
        public const string AppId = "PNFDOH";
        public const string PnfLabel = "Philippine National Formulary";
    }
}
