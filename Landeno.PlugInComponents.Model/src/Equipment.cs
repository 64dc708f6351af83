/*
 * An equipment variant with its power, lamp count, lamps and links to its article and module.
 * Leo.GetDefaultLdc finds it by LeoId, then returns either this Ldc or, when UseLampPhotometry is
 * set, the Ldc of the first lamp.
 */
using System;
using System.Collections.Generic;

namespace Landeno.PlugInComponents.Model;

public class Equipment : BaseAttributes
{
    public double Power { get; set; }
    public double NrLamps { get; set; }
    public int Ldc { get; set; }
    public string? NrLampsAndName { get; set; }
    public Tuple<string, double>? NrLampsAndNameAndPower { get; set; }
    public Tuple<string, double>? NrLampsAndPower { get; set; }
    public List<Lamp>? Lamps { get; set; }

    // LeoIds
    public int LeoId { get; set; }

    // SortNo
    public int SortNo { get; set; }

    // UseLampPhotometry
    public bool UseLampPhotometry { get; set; }

    // Modifications
    public string? Position { get; set; }
    /// <summary>
    /// Modified photometry files that apply to this equipment.
    /// </summary>
    public List<ModifiedLdc>? LdcModifications { get; set; }

    /// <summary>
    /// Back-reference to the article that contains this equipment.
    /// </summary>
    public Article? UsedInArticle { get; set; }
    public Module? Module { get; set; }
}
