namespace Landeno.PhotometrySuite.Gfx.Interface
{
    public interface IClipPath : INonDrawable
    {
        string Id { get; set; }

        /// <summary>
        /// The clipping area: a rectangle, polygon or circle.
        /// </summary>
        INonDrawable Shape { get; set; }
    }
}
