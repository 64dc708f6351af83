namespace Landeno.PhotometrySuite.Gfx.Interface
{
    /// <summary>
    /// One dash: Solid units drawn, then Gap units left out, repeated along the stroke.
    /// </summary>
    public interface IDashArray : INonDrawable
    {
        double Solid { get; set; }
        double Gap { get; set; }
    }
}
