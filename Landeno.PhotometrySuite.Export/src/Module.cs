/*
 * Hands out the LDT and IES writers behind their public interfaces; the IES writer takes a
 * reference system, TypeC when none is given.
 */
using Landeno.PhotometrySuite.Export.Enums;
using Landeno.PhotometrySuite.Export.Public;

namespace Landeno.PhotometrySuite.Export;

/// <summary>
/// Factories for the export component's writers.
/// </summary>
public static class Module
{
    public static ILdtExport CreateLdtExport() => new LdtExport();

    public static IIesExport CreateIesExport(ReferenceSystem referenceSystem = ReferenceSystem.TypeC) => new IesExport(referenceSystem);
}
