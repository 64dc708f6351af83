/*
 * Declares fixed integer codes for maintenance categories, picture formats, strategy placement and
 * orientation, geometry, rotation order, spectrum and texture parameter kinds, plus one obsolete
 * parameter struct.
 */
using System;

namespace Landeno.Ralneren.OblaNix
{
    public enum MaintenanceLeoType
    {
        /// <summary>
        /// Because the undefined member is -1, a default or zero-initialised value of this enum is
        /// LEO_MANUF_DATA, not LEO_UNDEF.
        /// </summary>
        LEO_UNDEF = -1,
        LEO_MANUF_DATA = 0,
        LEO_BARELAMP_BATTEN = 1,
        LEO_OPEN_TOP_REFLECTOR = 2,
        LEO_CLOSED_TOP_REFLECTOR = 3,
        LEO_ENCLOSED_IP2X = 4,
        LEO_DUSTPROOF_IP5X = 5,
        LEO_INDIRECT_UPLIGHT = 6,
        LEO_TYPE_USERDEFINED = 7
    }

    public enum PictureFormat
    {
        PF_WMF = 0,
        PF_BMP = 1,
        PF_PNG = 2,
        PF_JPG = 3,
        PF_EMF = 4,
        PF_GIF = 5,
        PF_TIF = 6
    }

    public enum StrategyCheckerPositionIndex
    {
        SCPI_TOPLEFT = 0,
        SCPI_TOPRIGHT = 1,
        SCPI_BOTTOMLEFT = 2,
        SCPI_BOTTOMRIGHT = 3
    }

    public enum StrategyDirectAreaOrientationType
    {
        SDAOT_FIRST_LEADER = 0,
        SDAOT_SECOND_LEADER = 1,
        SDAOT_MANUAL = 2
    }

    public enum StrategyOrientationOffset
    {
        /// <summary>
        /// The underlying values are 0 to 3, not the angles in the names, so casting SOO_270 to int
        /// yields 3.
        /// </summary>
        SOO_0 = 0,
        SOO_90 = 1,
        SOO_180 = 2,
        SOO_270 = 3
    }

    public enum StrategyVerticalAreaOrientationType
    {
        SVAOT_AUTOMATIC = 0,
        SVAOT_MANUAL = 1
    }

    /// <summary>
    /// Any use of this struct raises a compiler warning carrying this message.
    /// </summary>
    [Obsolete("This class is deprecated; Please remove OblaNixLegacy from your project and use OblaNix instead!")]
    public struct tagAxisRotateParameters
    {
        public Int32 bIsRotatable;
        public Double dMin;
        public Double dMax;
        public Double dStep;
        public Double dDefaultAngle;
    }

    public enum tagGeometryType
    {
        GT_UNDEF = 0,
        GT_VOLUME = 1,
        GT_SURFACE = 2
    }

    public enum tagJointRotationOrder
    {
        RotationOrderXYZ = 0,
        RotationOrderXZY = 1,
        RotationOrderYXZ = 2,
        RotationOrderYZX = 3,
        RotationOrderZXY = 4,
        RotationOrderZYX = 5
    }

    public enum tagSpectrumType
    {
        /// <summary>
        /// Members take implicit values 0 to 3 in declaration order.
        /// </summary>
        GenericSpectrum,
        EmissionSpectrum,
        BlackBodySpectrum,
        ModifyingSpectrum
    }

    public enum tagTextureParamType
    {
        TextureParamMaterial = 1,
        /// <summary>
        /// Takes the implicit value 2, and since no member is 0, a default value of this enum
        /// matches no named member.
        /// </summary>
        TextureParamSpectrum
    }
}
