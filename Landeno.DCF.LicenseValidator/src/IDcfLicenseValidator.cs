/*
 * Defines the yes-or-no license checks a caller can run for a manufacturer, plus a check against
 * the manufacturer's licensed countries.
 */
using System;

namespace Landeno.DCF.LicenseValidator
{
  public interface IDcfLicenseValidator
  {
    bool IsManufacturerValid(string manufacturerOpkName);
    bool LicenseContainsOfferLuminaireOrOfferLamp(string manufacturerOpkName);
    bool LicenseContainsUldExport(string manufacturerOpkName);
    /// <summary>
    /// In DcfLicenseValidator this and LicenseContainsIsGold test the same flag.
    /// </summary>
    [Obsolete("Use LicenseContainsIsGold instead.")]
    bool LicenseContainsIsPremium(string manufacturerOpkName);
    bool LicenseContainsIsBronze(string manufacturerOpkName);
    bool LicenseContainsIsSilver(string manufacturerOpkName);
    bool LicenseContainsIsGold(string manufacturerOpkName);
    bool LicenseContainsCountry(string manufOpkName, string countryCode);
  }
}
