/*
 * Supplies the English texts for the same integer codes that French maps. CodeDefinition overrides
 * the French lookup, so the English texts come back even when the object is held as a French.
 * Codes not listed here return "Error" rather than the French text.
 */
using System;
using System.Linq;
namespace LorbeRia
{
    public class English : French
    {
        public English() { }
        public override string CodeDefinition(int code)
        {
            // The base result is discarded, so the returned text comes only from the switch below.
            base.CodeDefinition(code);
            // For example, code 70 returns "True", while an unlisted code such as 3 falls to the
            // default and returns "Error".
            switch (code)
            {
                case 0: return "EN";
                case 1: return "Dranodor - HDC Project";
                case 2: return "HDC";
                case 70: return "True";
                case 71: return "False";
                #region HDC
                case 55029: return "HDC Connector";
                case 55030: return "License not installed!\nPlease reinstall a new license.";
                case 55031: return "This version doesn't match with installed version!\nPlease reinstall HDC Connector.";
                case 55032: return "Version not up-to-date!\nPlease upgrade your version.";
                case 55033: return "Maximum number of configurations reached!\nPlease upgrade your version.";
                case 55038: return "License";
                case 55039: return "Max config.";
                case 55040: return "to use this software!";
                case 55110: return "License & Copyright";
                case 55111: return "This version is not up-to-date !\nPlease reinstall HDC Connector.";
                case 55112: return "Information from this license are not valid for saving.\nPlease reinstall HDC Connector";
                #endregion
                default: return "Error";
            }
        }
    }
}
