/*
 * Each member's numeric value is the code stored for its tag. Many members are aliases that share
 * the value of an earlier member, so several names can stand for one number. For a shared value,
 * ToString returns only one of the names, so the number, not the name, identifies an entry.
 * ElxMountingMode is the only flag set, and its members combine.
 */
using System;

namespace Landeno.PhotometrySuite.Core.BaseFormat;

// EULUMDAT/2 (ELX) header tags. The values stand for the tag codes the readers decode; the
// shorter names are the code letters of the same entries.

/// <summary>LSHP: shape of the luminaire.</summary>
public enum ElxShape
{
    Unknown = 0,
    /// <summary>
    /// Octagon shares 0 with Unknown, so a stored 0 cannot tell them apart.
    /// </summary>
    Octagon = Unknown,
    Straight = 1,
    C = Straight,
    Curved = 2,
    Cr = Curved,
    Bended = 3,
    R = Bended,
    Trapezoidal = 4,
    T = Trapezoidal,
    Square = 5,
    S = Square,
    Circular = 6,
    Circle = Circular,
    Rectangular = 7,
    Rectangle = Rectangular,
    Cylindrical = 8,
    /// <summary>
    /// Cylindrical and Triangle have no alias, and the values run from 0 to 9 without gaps.
    /// </summary>
    Triangle = 9,
}

/// <summary>LLMP: lamp type.</summary>
public enum ElxLampType
{
    /// <summary>
    /// Values 2, 4, 5 and 8 each carry three names, so reading one of those numbers gives back
    /// whichever name ToString picks.
    /// </summary>
    Unset = 0,
    Unknown = Unset,
    Tungsten = 1,
    Incandescent = Tungsten,
    Halogen = 2,
    HalogenTungsten = Halogen,
    TungstenHalogen = Halogen,
    Type2LinearFluorescent = 3,
    DischargeFluorescent = Type2LinearFluorescent,
    Type5LinearFluorescent = 4,
    Fluorescent = Type5LinearFluorescent,
    TubularFluorescent = Type5LinearFluorescent,
    Sodium = 5,
    HighPresureDischarge = Sodium,
    HighPressureSodium = Sodium,
    LeightEmittingDiode = 6,
    Ledmodules = LeightEmittingDiode,
    MetalHalide = 7,
    Led = MetalHalide,
    Mercury = 8,
    LowPressureDischarge = Mercury,
    HighPressureMercury = Mercury,
    DischargeLamp = 9,
    Various = DischargeLamp,
    /// <summary>
    /// Values 10 to 12 continue the sequence, and only Other has an alias.
    /// </summary>
    CompactFluorescent = 10,
    LowPressureSodium = 11,
    Other = 12,
    Special = Other,
}

/// <summary>LSYM: symmetry, as the EULUMDAT symmetry indicator.</summary>
public enum ElxSymmetry
{
    /// <summary>
    /// No aliases here, so each value has exactly one name and ToString and Enum.Parse round-trip.
    /// </summary>
    None = 0,
    VerticalAxis = 1,
    PlaneC0C180 = 2,
    PlaneC90C270 = 3,
    PlanesC0C180AndC90C270 = 4,
}

/// <summary>LFLD: flux distribution.</summary>
public enum ElxFluxDistribution
{
    Unset = 0,
    /// <summary>
    /// Unset (0) has no letter alias, unlike the five distributions.
    /// </summary>
    DirectRegullar = 1,
    D = DirectRegullar,
    DirectIrregular = 2,
    DI = DirectIrregular,
    SemiDirectRegullar = 3,
    S = SemiDirectRegullar,
    SemiDirectIrregular = 4,
    SI = SemiDirectIrregular,
    Indirect = 5,
    I = Indirect,
}

/// <summary>LLUD: luminance distribution.</summary>
public enum ElxLuminanceDistribution
{
    Unset = 0,
    U7 = Unset,
    DirectOnly50Percent = 1,
    D5 = DirectOnly50Percent,
    DirectOnly60Percent = 2,
    D6 = DirectOnly60Percent,
    DirectOnly70Percent = 3,
    D7 = DirectOnly70Percent,
    DirectIndirectHorizontal10Percent = 4,
    C1 = DirectIndirectHorizontal10Percent,
    DirectIndirectHorizontal20Percent = 5,
    C2 = DirectIndirectHorizontal20Percent,
    DirectIndirectHorizontal30Percent = 6,
    C3 = DirectIndirectHorizontal30Percent,
}

/// <summary>LREF: reflector.</summary>
public enum ElxReflectorType
{
    Unset = 0,
    Unknown = Unset,
    Specular = 1,
    G = Specular,
    Prismatic = 2,
    PM = Prismatic,
    HighlySpecular = 3,
    PS = HighlySpecular,
    Polishet = 4,
    P = Polishet,
    MatHighlyReflective = 5,
    MM = MatHighlyReflective,
    MatSpecular = 6,
    MS = MatSpecular,
    MatPolished = 7,
    M = MatPolished,
}

/// <summary>LLOU: louvre.</summary>
public enum ElxLouvreType
{
    Unset = 0,
    Unknown = Unset,
    /// <summary>
    /// The same letters as in ElxReflectorType stand for different values here: PM is 1 here but 2
    /// in the reflector enum. Letters must therefore be parsed with the enum of the tag being read.
    /// </summary>
    QuadraticPrismaticHighlyReflective = 1,
    PM = QuadraticPrismaticHighlyReflective,
    QuadraticPrismaticSpecular = 2,
    PS = QuadraticPrismaticSpecular,
    QuadraticPrismaticPolished = 3,
    P = QuadraticPrismaticPolished,
    QuadraticMatHighlyReflective = 4,
    MM = QuadraticMatHighlyReflective,
    QuadraticMatSpecular = 5,
    MS = QuadraticMatSpecular,
    QuadraticMatPolished = 6,
    M = QuadraticMatPolished,
}

/// <summary>LDIF: diffuser.</summary>
public enum ElxDiffuserType
{
    /// <summary>
    /// default(ElxDiffuserType) is 0, which is both Clear and Unknown.
    /// </summary>
    Clear = 0,
    Unknown = Clear,
    Ground = 1,
    GC = Ground,
    Opal = 2,
    GO = Opal,
    Prismatic = 3,
    PC = Prismatic,
    MatPrismatic = 4,
    PP = MatPrismatic,
    OpalPrismatic = 5,
    PO = OpalPrismatic,
}

/// <summary>LDSU: dimensional suitability (ceiling grid, or air flow rate).</summary>
public enum ElxDimensionalSuitability
{
    Unset = 0,
    None = Unset,
    LuminaireGroup_300x300 = 1,
    G300 = LuminaireGroup_300x300,
    LuminaireGroup_600x300 = 2,
    G600 = LuminaireGroup_600x300,
    LuminaireGroup_625x312_5 = 3,
    G625 = LuminaireGroup_625x312_5,
    LuminaireGroup_675x337_5 = 4,
    G675 = LuminaireGroup_675x337_5,
    FilteredLightAndFlowRateTv100 = 5,
    M100 = FilteredLightAndFlowRateTv100,
    FilteredLightAndFlowRateTv150 = 6,
    M150 = FilteredLightAndFlowRateTv150,
    FilteredLightAndFlowRateTv200 = 7,
    M200 = FilteredLightAndFlowRateTv200,
}

/// <summary>LMFC: maintenance factor category A to F.</summary>
public enum ElxMaintenanceFactorCategory
{
    /// <summary>
    /// The letters A to F follow the values 1 to 6 in order, so C is 3.
    /// </summary>
    Unset = 0,
    None = Unset,
    Clean = 1,
    A = Clean,
    Spotless = 2,
    B = Spotless,
    Normal = 3,
    C = Normal,
    Dirty = 4,
    D = Dirty,
    VeryDirty = 5,
    E = VeryDirty,
    ExtraordinaryDirty = 6,
    F = ExtraordinaryDirty,
}

/// <summary>LMMD: mounting modes as the bits the reader sets per code letter (C or Q: 0).</summary>
[Flags]
public enum ElxMountingMode
{
    /// <summary>
    /// Each letter is its own bit, so modes combine with |: R | D is 0x01 + 0x04 = 0x05, and
    /// HasFlag(D) is true for it. HasFlag(None) is true for every value, because None has no bits.
    /// </summary>
    None = 0,
    R = 0x01,
    S = 0x02,
    D = 0x04,
    T = 0x08,
    A = 0x10,
    P = 0x20,
    B = 0x40,
    /// <summary>
    /// H is the highest bit, so all eight letters together give 0xFF.
    /// </summary>
    H = 0x80,
}
