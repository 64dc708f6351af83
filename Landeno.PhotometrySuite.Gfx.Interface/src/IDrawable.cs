namespace Landeno.PhotometrySuite.Gfx.Interface
{
    /// <summary>
    /// An element of a viewport's Childrens, drawn in list order onto the device.
    /// </summary>
    public interface IDrawable
    {
        void Draw(IGfxDevice gfx);
    }
}
