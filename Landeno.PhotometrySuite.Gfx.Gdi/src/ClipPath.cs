/*
 * Pairs an id with a shape; drawables pass Shape to ClippingPathFactory to build their GDI+ clip,
 * and Transform returns null.
 */
using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Gdi
{
	public sealed class ClipPath : IClipPath, INonDrawable
	{
		public ClipPath(string id, INonDrawable shape)
		{
			Id = id;
			Shape = shape;
		}

		public string Id { get; set; }

		public INonDrawable Shape { get; set; }

		public object Transform()
		{
			return null;
		}
	}
}
