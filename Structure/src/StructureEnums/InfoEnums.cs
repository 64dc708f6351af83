namespace StructureEnums
{
    /// <summary>
    /// LanguageDependentInfo.LanguageDependentInfoTypeID as the accessory and LUMsearch code reads it:
    /// 0 name, 1 number, 2 description, free texts 12-21 and 26-35 (the additional texts), 38 the product
    /// URL (deep link).
    /// </summary>
    public enum InformationType
    {
        ItName = 0,
        ItNumber = 1,
        ItDescription = 2,
        ItFreeText1 = 12, ItFreeText2, ItFreeText3, ItFreeText4, ItFreeText5, ItFreeText6, ItFreeText7,
        ItFreeText8, ItFreeText9, ItFreeText10,
        ItFreeText11 = 26, ItFreeText12, ItFreeText13, ItFreeText14, ItFreeText15, ItFreeText16,
        ItFreeText17, ItFreeText18, ItFreeText19, ItFreeText20,
        ItLampSuspensionType = 36,
        ItProductURL = 38,
    }

    /// <summary>
    /// Information types of the catalogue texts read by the search table and data sheet code; values
    /// follow InformationType where the meaning is the same, the rest follow on from 40.
    /// </summary>
    public enum InfoTypes
    {
        Title = 0,
        OrderSymbolInfoTypeId = 1,
        Text = 2,
        AdditionalText = 12,
        SubTitle = 40, SpecialChars, PdfText, PdfText2, PdfText3, PdfText4, Lamps, LightSource, Lifetime,
        ColorTemperatureRange, EmittedLuminatingFluxRange, WattageRange, TaRange, StartingCurPeak,
        LdcFluxInstallation, IntOptic, ExtOptic, IndoorReflectorQuality, OutdoorReflectorQuality,
        RoadReflectorQuality, SpecialAccessoryTool, Part2Luminaire, Part3Compliance, Part4Glare,
        Part5Maintenance, Part6Control, Part8Installation, Part9DesignMarketing, Part10SafetyInformation,
        Part11EscapeRoll, Part13EnergyEfficiencyCharts, Part16LogisticDataPallets,
        Part17LogisticalDataGeneral, Part18AirFlow,
    }

    /// <summary>Node sub types of the design category nodes.</summary>
    public enum DesignCategoryType
    {
        Developer = 1,
        Product_Category = 2,
        Installation = 3,
        Light_Design = 4,
        Market = 5,
        Protection_Class = 6,
        System_Category = 7,
    }

    public enum ExitSign
    {
        None = 0,
        ExitsignsLeftArrow = 1,
        ExitsignsRightArrow = 2,
    }

    public enum DxfExtTypeMounting
    {
        None = 0,
        SuspendedMountedLightingFixture = 1,
    }

    public enum RalnerenMountingType
    {
        None = 0,
        WallOrTableFlat = 1,
        WallRecessed = 2,
    }
}
