/*
 * Names a gradient as an ordered list of colour steps, each with an integer position; Polygon
 * reads these steps to build a GDI+ ColorBlend.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Gdi
{
	public class LinearGradient : ILinearGradient, INonDrawable
	{
		public LinearGradient(string id, IList<Tuple<DialColorWrapper, int>> steps)
		{
			Id = id;
			Steps = steps;
		}

		public string Id { get; }

		public GradientOrientation Orientation { get; set; }

		/// <summary>
		/// Polygon treats Item2 as a percentage and divides it by 100, and it forces the first step
		/// to 0 and the last to 1 whatever is stored here.
		/// </summary>
		public IList<Tuple<DialColorWrapper, int>> Steps { get; set; }

		public object Transform()
		{
			return null;
		}
	}
}
