/*
 * Builds the four help menu entries for the formulary, each pairing a heading with a bundled HTML
 * page path.
 */
using BriviTec.Mobile.Models;
using System.Collections.Generic;

namespace BriviTec.Mobile.Helpers
{
    public static class HowToPnfMenuHelper
    {
        /// <summary>
        /// Returns a new list on every call, so a caller may change it without affecting later
        /// calls.
        /// </summary>
        public static List<HowToPnfMenu> GetMenus() 
            => new List<HowToPnfMenu>
            { 
                new HowToPnfMenu { Title = "US FDA PREGNANCY RISK CATEGORIES", HtmlFilePath = "html_modules/pregnancy_risk.html" },
                new HowToPnfMenu { Title = "SYMBOLS and ABBREVIATIONS", HtmlFilePath = "html_modules/symbols_abbre.html" },
                new HowToPnfMenu { Title = "MEASUREMENTS", HtmlFilePath = "html_modules/measurements.html" },
                new HowToPnfMenu { Title = "DRUG and CYP ENZYMES", HtmlFilePath = "html_modules/drugs_cyp_enzymes.html" }
            };

            

    }
}
