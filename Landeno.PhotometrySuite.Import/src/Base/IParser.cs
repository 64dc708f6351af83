/*
 * Contract for a format-specific parser that fills given photometry data from an in-memory stream.
 */
using System.IO;
using Landeno.PhotometrySuite.Core.Public;

namespace Landeno.PhotometrySuite.Import.Base
{
	internal interface IParser
	{
		IPhotometryData ParseStream(MemoryStream stream, IPhotometryData data);
	}
}
