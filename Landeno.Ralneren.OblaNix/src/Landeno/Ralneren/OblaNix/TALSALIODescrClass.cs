using System;

namespace Landeno.Ralneren.OblaNix
{
    /// <summary>
    /// Instanzierbare Klasse <c>TALSALIODescrClass.</c><br />
    /// Diese Klasse ist eine Wrapper-Klasse für eine Talsalio-Datei und erlaubt auf einfache Art und Weise Eigenschaften zu verändern
    /// und auszulesen.<br />
    /// <code>
    ///     ' VB.NET:
    ///     '.Net
    ///     Dim mydescr As TALSALIODescr
    ///     mydescr = New TALSALIODescr
    ///     mydescr.LoadFile("Desk.talsalio")
    ///     '' FRX
    ///     Dim mydescr 'As TALSALIODescr
    ///     Set mydescr = CreateObject("OblaNix.TALSALIODescr")
    ///     mydescr_frx.LoadFile ("spot_North_Spot_8.talsalio")
    /// </code>
    /// </summary>
    [Obsolete("This class is deprecated; Please remove OblaNixLegacy from your project and use OblaNix instead!")]
    public class TALSALIODescrClass : TALSALIODescr
    {
    }
}
