using OblaNix.Extensions;
using System;
using System.Linq;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Abstract.Filter;
using UnifiedLuminaireDataTools.Abstract.LampData;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Mountings;
using UnifiedLuminaireDataTools.Abstract.Photometry;
using UnifiedLuminaireDataTools.Abstract.Picture;
using UnifiedLuminaireDataTools.Abstract.UserProperty;

namespace UnifiedLuminaireDataTools.Extensions;

/// <summary>
/// Data size calculator
/// </summary>
public static class UldSizeCalculator
{
    #region ### UldSizeCalculator constants

    /// <summary>
    /// 27 four-byte values, 108 bytes in total.
    /// </summary>
    public const int SizeOfDataItemRotateParams = 4 * 27;

    public const int SizeOfRgbColor = 4;

    /// <summary>
    /// Shared 16-byte header of every stored item. Any change to the written layout needs the
    /// matching change in every sum that uses it.
    /// </summary>
    public const int SizeOfUldItemBase = 16;

    #endregion

    /// <summary>
    /// Calculate total size of IProductBase in bytes
    /// </summary>
    /// <param name="product"></param>
    /// <returns></returns>
    public static int SizeOfStream(this IUldProduct product)
    {
        // GlobalId is only counted for versions 1.18 and later; older versions add 0 bytes for it.
        return (product.Version.IsLower(ConstantValues.UldVersion_1_18) ? 0 : product.GlobalId.SizeOfUldString()) + // GlobalId
            SizeOfUldItemBase + // ID + Revision + CheckSum
            2 +     // LinkCount
            44 +
            8 +     // RFU
            product.Manufacturer.SizeOfUldString() +
            product.DefaultMountingParams.SizeOfStream() +
            product.Texts.SizeOfStream() +
            product.Currency.SizeOfUldString() +
            product.UserProperties.SizeOfStream();
    }

    /// <summary>
    /// Calculates the total size of an UldMountingParameters object in bytes.
    /// </summary>
    public static int SizeOfStream(this IMountingParameters texts)
    {
        // The 8-byte header is always counted, so an empty set gives 8. Two parameters give 8 + 2
        // * 24 = 56.
        return 8 + texts.Count * 24;  // header + one IMountingParameter size is 5 * sizeOf(int32) + sizeOf(short)
    }

    /// <summary>
    /// Calculates the total size of an UldProductTexts object in bytes.
    /// </summary>
    public static int SizeOfStream(this IProductTexts texts)
    {
        // The 8-byte header is always counted, plus 4 bytes in front of each entry's container. An
        // empty collection gives 8.
        return 8 + texts.Sum(e => 4 + e.Value.SizeOfStream());
    }

    /// <summary>
    /// Calculates the total size of an UldProductTextContainer object in bytes.
    /// </summary>
    public static int SizeOfStream(this IProductTextContainer texts)
    {
        return  texts.Description.SizeOfUldString() +
                texts.Family.SizeOfUldString() +
                texts.Assortment.SizeOfUldString() +
                texts.OrderNo.SizeOfUldString() +
                texts.ArticleNo.SizeOfUldString() +
                texts.ArticleName.SizeOfUldString() +
                texts.ExtraRef.SizeOfUldString() +
                texts.TenderText.SizeOfUldString();
    }

    /// <summary>
    /// Calculates the total size of an DataItemBase object in bytes.
    /// </summary>
    public static int SizeOfStream(this IUldDataItem dataItem)
    {
        return SizeOfUldItemBase +  // ID + Revision + CheckSum
            dataItem.Manufacturer.SizeOfUldString() +   // Manufacturer
            24 +                                        // CapOffsetMm
            4 +
            144 +
            dataItem.Texts.SizeOfStream() +             // Texts
            dataItem.UserProperties.SizeOfStream() +    // UserProperties
            SizeOfDataItemRotateParams +     // rotation params
            dataItem.TALSALIOName.SizeOfUldString();         // TALSALIOName
    }

    /// <summary>
    /// Calculates the total size of an Lamp in bytes.
    /// </summary>
    public static int SizeOfStream(this IUldLampData data)
    {
        // Wavelengths take 4 bytes each and intensities 8 bytes each. With 10 of each: 16 + 4 * 22
        // + 8 * 25 = 304 bytes before texts and strings. Both arrays must be non-null, because
        // reading Length on null throws.
        return SizeOfUldItemBase + // size of header
            // 4 bytes per wavelength, 5 bytes for float array properties + 2 floats
            4 * (12 + data.SpectrumData.WaveLengths.Length) +

            //  8 bytes per value, 5 bytes for float array properties + 2 floats + 1 one for intervall pair + 1 wor data offset and skip
            8 * (15 + data.SpectrumData.Intensities.Length) +

            data.Texts.SizeOfStream() +                 // product texts
            data.MaintenanceFactors.SizeOfStream() +    // maintenance factors
            data.Manufacturer.SizeOfUldString() +       // manufacturer
            data.LampType.SizeOfUldString() +           // LampType
            data.Socket.SizeOfUldString() +             // Socket
            data.ControlGear.SizeOfUldString() +        // ControlGear
            4 +                                         // VoltageActual
            data.EuropeanArticleNo.SizeOfUldString() +  // EuropeanArticleNo
            data.Currency.SizeOfUldString() +           // Currency
            data.SpectrumName.SizeOfUldString();        // spectrum name
    }

    /// <summary>
    /// Calculates the total size of an Lightemittingobject in bytes.
    /// </summary>
    public static int SizeOfStream(this IUldLightEmittingObject data)
    {
        // 16-byte header plus 225 bytes of fixed fields. An empty lamp selection list adds 0.
        return SizeOfUldItemBase + // size of header
            225 +                                       // fixed-size fields

            data.Name.SizeOfUldString() +               // name
            data.Texts.SizeOfStream() +                 // texts
            data.MaintenanceFactors.SizeOfStream() +    // maintenance factors
            data.LampSelectionDatas.Sum(SizeOfStream);  // lamp selection data
    }

    /// <summary>
    /// Calculates the total size of an LeoMaintenanceFactors in bytes.
    /// </summary>
    public static int SizeOfStream(this ILeoMaintenanceFactors factors)
    {
        // The size depends on how many members EnvironmentConditions has, so adding or removing a
        // member changes this result and must match how many reference values the file holds.
        var environmentConditions = Enum.GetValues<EnvironmentConditions>();

        // Two 4-byte values plus one 4-byte value per condition, then 8 bytes per interval and per
        // factor. With 4 conditions and 5 entries in each of the five arrays: 4 * 6 + 8 * 25 =
        // 224.
        return 4 * (2 + environmentConditions.Length) +   // ReferenceTemperature
            8 * (factors.Intervals.Length +
                factors.VeryCleanFactors.Length +       // VeryCleanFactors
                factors.CleanFactors.Length +           // CleanFactors
                factors.NormalFactors.Length +          // NormalFactors
                factors.DirtyFactors.Length);           // DirtyFactors
    }

    /// <summary>
    /// Calculates the total size of an LampSelectionData in bytes.
    /// </summary>
    public static int SizeOfStream(this ILampSelectionData data)
    {
        // 24 fixed bytes, then the four strings.
        return 24 +                             // Flags0 + Flags1 + ReferenceLmFactor + ReferenceTemperature
            data.LampType.SizeOfUldString() +
            data.Manufacturer.SizeOfUldString() +
            data.Socket.SizeOfUldString() +
            data.ControlGear.SizeOfUldString();
    }

    /// <summary>
    /// Calculates the total size of an ILeoTexts object in bytes.
    /// </summary>
    public static int SizeOfStream(this ILeoTexts texts)
    {
        // Uses a 4-byte header and 2 bytes per entry, not the 8 and 4 used for product, lamp and
        // data item texts.
        return 4 + texts.Sum(e => 2 + e.Value.SizeOfStream());
    }

    /// <summary>
    /// Calculates the total size of an ILeoTextContainer container in bytes.
    /// </summary>
    public static int SizeOfStream(this ILeoTextContainer texts)
    {
        return texts.DisplayName.SizeOfUldString();
    }

    /// <summary>
    /// Calculates the total size of an LampMaintenanceFactors in bytes.
    /// </summary>
    public static int SizeOfStream(this ILampMaintenanceFactors factors)
    {
        // 12 + 8 bytes per entry. Three entries in each array give 12 + 8 * 9 = 84.
        return 12 + // 3 float values
            8 * (factors.BurningTimes.Length +
                factors.LumenFactors.Length +
                factors.SurvivalFactors.Length);
    }

    /// <summary>
    /// Calculates the total size of an LampDataTexts container in bytes.
    /// </summary>
    public static int SizeOfStream(this ILampDataTexts texts)
    {
        // Same layout as product texts: 8-byte header plus 4 bytes per entry.
        return 8 + texts.Sum(e => 4 + e.Value.SizeOfStream());
    }

    /// <summary>
    /// Calculates the total size of an LampDataTextContainer container in bytes.
    /// </summary>
    public static int SizeOfStream(this ILampDataTextContainer texts)
    {
        return  texts.Color.SizeOfUldString() +
                texts.Name.SizeOfUldString() +
                texts.ArticleNo.SizeOfUldString() +
                texts.ArticleName.SizeOfUldString() +
                texts.Description.SizeOfUldString();
    }

    /// <summary>
    /// Calculates the total size of a picture container in bytes
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static int SizeOfStream(this IPictureContainerData data)
    {
        // The colour is a fixed 4 bytes, so only the URL length varies.
        return data.Url.SizeOfUldString() +     // URL as unicode string with 2 byte per char
            SizeOfRgbColor;                     // 4 bytes for color
    }

    /// <summary>
    /// Calculates the total size of an UldPhotometricObject
    /// </summary>
    public static int SizeOfStream(this IUldPhotometricObject photometricObject)
    {
        // The intensity table is the full C by G grid. 24 C angles and 19 G angles give 8 * 24 *
        // 19 = 3648 bytes. All products are int, so huge grids wrap around unless the code runs in
        // a checked context.
        return SizeOfUldItemBase +      // common ULD item header
            112 +                       // fixed-size fields

            photometricObject.Url.SizeOfUldString() +               // URL/Path of the source data (UTF-16 string with 2 byte per char)
            photometricObject.MeasureProtocol.SizeOfUldString() +   // Treatment during measurement (UTF-16 string with 2 byte per char)
            photometricObject.Name.SizeOfUldString() +              // Name of photometric data (UTF-16 string with 2 byte per char)
            photometricObject.Manufacturer.SizeOfUldString() +      // Manufacturer of photometric instrument (UTF-16 string with 2 byte per char)

            12 +
            80 +

            8 * photometricObject.CAngles.Length +              // CAngles
            8 * photometricObject.GAngles.Length +              // GAngles
            8 * photometricObject.CAngles.Length * photometricObject.GAngles.Length +   // LuminousIntensityData
            8 * photometricObject.HalfValueAngles.Length +      // HalfValueAngles
            4 +
            8 * photometricObject.LuminanceValues.Length +      // LuminanceMap (8 bytes per value)
            4 * 6;                                              // LuminanceParams
    }

    /// <summary>
    /// Returns the size of filter relation object in bytes.
    /// </summary>
    /// <param name="filter"></param>
    /// <returns></returns>
    public static int SizeOfStream(this IFilterRelationObject filter)
    {
        // 16 + 12 + 4 bytes per id. Three ids give 40.
        return SizeOfUldItemBase +
            12 +                            // fixed-size fields
            4 * filter.FilterIds.Count;     // FilterIds
    }

    /// <summary>
    /// Returns the size of a filter in bytes.
    /// </summary>
    /// <param name="filter"></param>
    /// <returns></returns>
    public static int SizeOfStream(this IFilter filter)
    {
        // Only intensities are counted here, at 8 bytes each, plus 4 + 12 + 8 fixed bytes after
        // the header.
        return SizeOfUldItemBase + 4 +
            filter.SpectrumName.SizeOfUldString() + // name
            12 + 8 +
            8 * filter.SpectrumData.Intensities.Length +    // spectrum data
            filter.Texts.SizeOfStream();                    // filter texts
    }

    /// <summary>
    /// Returns the size of filter texts in bytes.
    /// </summary>
    /// <param name="texts"></param>
    /// <returns></returns>
    public static int SizeOfStream(this IFilterTextContainer texts)
    {
        return texts.ArticleName.SizeOfUldString() + texts.ArticleNo.SizeOfUldString() + texts.Description.SizeOfUldString();
    }

    /// <summary>
    /// Returns the size of filter texts in bytes.
    /// </summary>
    /// <param name="texts"></param>
    /// <returns></returns>
    public static int SizeOfStream(this IFilterTexts texts)
    {
        // Same 4 + 2 per entry scheme as the light-emitting object texts. An empty collection
        // gives 4.
        return 4 + texts.Sum(e => 2 + e.Value.SizeOfStream());
    }

    /// <summary>
    /// Returns the size of DataItem texts in bytes.
    /// </summary>
    /// <param name="texts"></param>
    /// <returns></returns>
    public static int SizeOfStream(this IDataItemTexts texts)
    {
        // Same layout as product texts: 8-byte header plus 4 bytes per entry.
        return 8 + texts.Sum(e => 4 + e.Value.SizeOfStream());
    }

    /// <summary>
    /// Returns the size of DataItem text container in bytes.
    /// </summary>
    /// <param name="texts"></param>
    /// <returns></returns>
    public static int SizeOfStream(this IDataItemTextContainer texts)
    {
        return  texts.ArticleName.SizeOfUldString() + texts.ArticleNo.SizeOfUldString() + 
                texts.Description.SizeOfUldString() + texts.OrderNo.SizeOfUldString() + texts.TenderText.SizeOfUldString();
    }

    /// <summary>
    /// Returns the size of user properties in bytes.
    /// </summary>
    /// <param name="texts"></param>
    /// <returns></returns>
    public static int SizeOfStream(this IUserProperties texts)
    {
        // Each entry adds its key string plus the property itself. There is no extra per-entry
        // prefix here. An empty collection gives 4.
        return 4 + texts.Sum(e => e.Key.SizeOfUldString() + e.Value.SizeOfStream());
    }

    /// <summary>
    /// Returns the size of user property in bytes.
    /// </summary>
    /// <param name="texts"></param>
    /// <returns></returns>
    public static int SizeOfStream(this IUserProperty texts)
    {
        // 4-byte header plus 2 bytes before each container. An empty property gives 4.
        return 4 + texts.Sum(e => 2 + e.Value.SizeOfStream());
    }

    /// <summary>
    /// Returns the size of user property container in bytes.
    /// </summary>
    /// <param name="texts"></param>
    /// <returns></returns>
    public static int SizeOfStream(this IUserPropertyContainer texts)
    {
        return texts.Value.SizeOfUldString() + texts.DisplayName.SizeOfUldString();
    }
}
