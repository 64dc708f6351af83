namespace UnifiedLuminaireDataTools.Abstract.LightEmittingObj
{
    /// <summary>
    /// The maintenance luminaire types of the LEO-device according to CIE 097:2005 standard.
    /// </summary>
    /// <remarks>
    /// Luminaire type selection for luminaires with azimuthal symmetry.
    /// </remarks>
    public enum MaintenanceLuminaireType
    {
        /// <summary>
        /// The undefined value.
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Manufacturer defined.
        /// </summary>
        ManufacturerDefined = 1,
        /// <summary>
        /// Bare-batten luminaires with surfaces with dirt less than IP20.
        /// </summary>
        BareBatten = 2,
        /// <summary>
        /// Open top housing.
        /// </summary>
        OpenTopHousing = 3,
        /// <summary>
        /// <list type="bullet">
        ///     <item>closed-top housing with no openings</item>
        ///     <item>classified D in accordance with CIE 172 system</item>
        ///     <item>classified IP33 &lt; IP &lt; IP39 in accordance with IEC 60529 system</item>
        ///     <item>classified IP43 &lt; IP &lt; IP49 in accordance with IEC60529 system</item>
        /// </list>
        /// </summary>
        ClosedTopHousing = 4,
        /// <summary>
        /// <list type="bullet">
        ///     <item>enclosed with venting openings to allow heat out-flowing, but prevents large particles coming in</item>
        ///     <item>classified C in accordance with CIE 172:2006 system</item>
        ///     <item>classified IP30 &lt; IP &lt; IP33 in accordance with IEC 60529 system</item>
        /// </list>
        /// </summary>
        EnclosedIP2X = 5,
        /// <summary>
        /// <list type="bullet">
        ///     <item>classified B in accordance with CIE 172:2006 system</item>
        ///     <item>classified IP5X in accordance with IEC 60529 system</item>
        /// </list>
        /// </summary>
        DustProofIP5X = 6,
        /// <summary>
        /// <list type="bullet">
        ///     <item>downlight surface is closed, upper surface with air passing through</item>
        /// </list>
        /// </summary>
        IndirectUplight = 7,
        /// <summary>
        /// <list type="bullet">
        ///     <item>enclosed as a sealed unit to prevent dust ingress and less than P65</item>
        ///     <item>completely contained</item>
        ///     <item>onlighting surface covered with translucent material</item>
        ///     <item>classified A in accordance with CIE 172:2006</item>
        /// </list>
        /// </summary>
        AirHandlingForcedVentilated = 8,
        /// <summary>
        /// <list type="bullet">
        ///     <item>equal or greater than P65</item>
        ///     <item>classified IP6X in accordance with IEC 60529 system</item>
        /// </list>
        /// </summary>
        IP6X = 9
    }
}
