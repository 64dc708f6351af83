/*
 * Checks lists of search-criterion or result-column names against a fixed set of known field
 * names, ignoring case. The constructor fills that set once. Each check walks the given names in
 * order and stops at the first one not found, storing it in LastInvalidSearchCriterion so the
 * caller can report it. Result columns are checked against the same set as search criteria.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landeno.Infrastructure.Logging;
using StandardOfflinePlugin.Controller;

namespace StandardOfflinePlugin.Impl.Validation
{
  internal class SearchCriteriaValidator
  {
    /// <summary>
    /// Set only when a check fails; a later successful check leaves the previous value in place.
    /// </summary>
    public string LastInvalidSearchCriterion { get; set; }
    private readonly ILogger _logger;
    private List<string> _possibleSearchCriteria;

    public SearchCriteriaValidator()
    {
      _logger = ControllerLocator.LoggingController.Factory.CreateForType<SearchCriteriaValidator>();
      CreatePossibleSearchCriteriaList();
    }

    /// <summary>
    /// Step 1: Validates given search criteria against possibly
    /// available criteria.
    /// </summary>
    /// <returns>True if search criteria are valid, false otherwise</returns>
    public bool AreSearchCriteriaValid(List<string> toValidate)
    {
      // An empty list passes. A null list makes foreach throw.
      foreach (var searchCriteria in toValidate)
      {
        // Comparison lowercases both sides, so "article_name" matches "Article_Name".
        if (!_possibleSearchCriteria.Any(c => c.ToLower() == searchCriteria.ToLower()))
        {
          LastInvalidSearchCriterion = searchCriteria;
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Step 2: Validates given result columns against possibly
    /// available criteria.
    /// </summary>
    /// <returns>True if result columns are valid, false otherwise</returns>
    public bool AreResultListColumnsValid(List<string> toValidate)
    {
      // Columns are accepted under exactly the same rules as search criteria, including the update
      // of LastInvalidSearchCriterion.
      return AreSearchCriteriaValid(toValidate);
    }

    private void CreatePossibleSearchCriteriaList()
    {
      // Reuses an existing list if there is one; each call appends the full set again.
      if (_possibleSearchCriteria == null)
      {
        _possibleSearchCriteria = new List<string>();
      }
      // Article-level fields, each prefixed "Article_".
      _possibleSearchCriteria.Add("Article_Name");
      _possibleSearchCriteria.Add("Article_Number");
      _possibleSearchCriteria.Add("Article_EanNumber");
      _possibleSearchCriteria.Add("Article_MountingType");
      _possibleSearchCriteria.Add("Article_DCMountingPlace");
      _possibleSearchCriteria.Add("Article_DCMountingType");
      _possibleSearchCriteria.Add("Article_DCLightDistribution");
      _possibleSearchCriteria.Add("Article_DCControlable ");
      _possibleSearchCriteria.Add("Article_DCDesign");
      _possibleSearchCriteria.Add("Article_DCAdjustability");
      _possibleSearchCriteria.Add("Article_DCShape");
      _possibleSearchCriteria.Add("Article_DCProtection");
      _possibleSearchCriteria.Add("Article_DCControlable");
      _possibleSearchCriteria.Add("Article_LightSourceName");
      _possibleSearchCriteria.Add("Article_Lor");
      _possibleSearchCriteria.Add("Article_LSApplication");
      _possibleSearchCriteria.Add("Article_LSImpressionOfSurface");
      _possibleSearchCriteria.Add("Article_ProductTypeName");
      _possibleSearchCriteria.Add("Article_NrLamps");
      _possibleSearchCriteria.Add("Article_NrLeos");
      _possibleSearchCriteria.Add("Article_IkRating");
      _possibleSearchCriteria.Add("Article_ApplianceClass");
      _possibleSearchCriteria.Add("Article_NominalVoltage");
      _possibleSearchCriteria.Add("Article_AdditionalText1");
      _possibleSearchCriteria.Add("Article_Flux");
      _possibleSearchCriteria.Add("Article_TotalFlux");
      _possibleSearchCriteria.Add("Article_Power");
      _possibleSearchCriteria.Add("Article_TotalPower");
      _possibleSearchCriteria.Add("Article_DescriptionText");
      _possibleSearchCriteria.Add("Article_FirstDataItemWithLeoSizeInMeter");
      _possibleSearchCriteria.Add("Article_FirstDataItemWithLeoSizeInMillimeter");

      // Names of the first and second group levels.
      _possibleSearchCriteria.Add("Group1_Name");
      _possibleSearchCriteria.Add("Group2_Name");

      // Lamp-level fields, each prefixed "Lamp_".
      _possibleSearchCriteria.Add("Lamp_Name");
      _possibleSearchCriteria.Add("Lamp_ColorTemperature");
      _possibleSearchCriteria.Add("Lamp_Power");
      _possibleSearchCriteria.Add("Lamp_DCLampType");
      _possibleSearchCriteria.Add("Lamp_Flux");
      _possibleSearchCriteria.Add("Lamp_Ilcos");
      _possibleSearchCriteria.Add("Lamp_Manufacturer");
      _possibleSearchCriteria.Add("Lamp_Efficacy");
      _possibleSearchCriteria.Add("Lamp_Socket");
      _possibleSearchCriteria.Add("Lamp_Color");
      _possibleSearchCriteria.Add("Lamp_ColorIndex");
      _possibleSearchCriteria.Add("Lamp_HalfSpreadDivergence");
      _possibleSearchCriteria.Add("Lamp_UtilityFrequency");
      _possibleSearchCriteria.Add("Lamp_IntegratedBallast");
      _possibleSearchCriteria.Add("Lamp_RequiredBallast");
      _possibleSearchCriteria.Add("Lamp_Length");
      _possibleSearchCriteria.Add("Lamp_Width");
      _possibleSearchCriteria.Add("Lamp_Height");
      _possibleSearchCriteria.Add("Lamp_LifeTime");
      _possibleSearchCriteria.Add("Lamp_Voltage");

      // Equipment fields, including combined forms of lamp count with name and/or power.
      _possibleSearchCriteria.Add("Equipment_Power");
      _possibleSearchCriteria.Add("Equipment_NrLamps");
      _possibleSearchCriteria.Add("Equipment_NrLampsAndName");
      _possibleSearchCriteria.Add("Equipment_NrLampsAndPower");
      _possibleSearchCriteria.Add("Equipment_NrLampsAndNameAndPower");
    }
  }
}
