/*
 * Treats two lamps as equal when their Power values are equal and hashes on Power, so
 * deduplicating with it keeps one lamp per power value.
 */
using System.Collections.Generic;

namespace Landeno.PlugInComponents.Model;

internal class LampPowerComparer : IEqualityComparer<Lamp>
{
    /// <summary>
    /// Both arguments must be non-null; a null lamp raises NullReferenceException.
    /// </summary>
    public bool Equals(Lamp? lamp1, Lamp? lamp2) => lamp1!.Power.Equals(lamp2!.Power);

    public int GetHashCode(Lamp lamp) => lamp.Power.GetHashCode();
}
