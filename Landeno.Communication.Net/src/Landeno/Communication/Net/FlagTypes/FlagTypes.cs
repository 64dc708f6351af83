using System.Collections.Generic;

namespace Landeno.Communication.Net.FlagTypes;

/// <summary>
/// The flags a client registers with: the kinds of data it exchanges, as IO saves them.
/// </summary>
public static class FlagTypes
{
    public const string Luminaire = "Luminaire";
    public const string LightShapingPart = "LightShapingPart";
    public const string Module = "Module";
    public const string Lamp = "Lamp";

    public static IEnumerable<string> All { get; } = new[] { Luminaire, LightShapingPart, Module, Lamp };
}
