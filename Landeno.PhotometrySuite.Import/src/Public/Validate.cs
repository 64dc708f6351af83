/*
 * Bit flags selecting checks; powers of two combine with OR.
 */
using System;

namespace Landeno.PhotometrySuite.Import.Public
{
	[Flags]
	public enum Validate
	{
		Nothing = 0,
		GAngles = 1,
		CAngles = 2,
		Intensities = 4,
		AbsoluteIndicator = 8
	}
}
