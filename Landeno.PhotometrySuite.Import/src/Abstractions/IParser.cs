/*
 * Contract for filling a supplied photometry data object from an in-memory stream.
 */
using Landeno.PhotometrySuite.Core.Interfaces;

namespace Landeno.PhotometrySuite.Import.Abstractions
{
    interface IParser
    {
        IPhotometryData ParseStream(MemoryStream stream, IPhotometryData data);
    }
}
