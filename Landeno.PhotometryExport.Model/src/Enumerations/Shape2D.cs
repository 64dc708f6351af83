namespace Landeno.PhotometryExport.Model.Enumerations
{
    /// <summary>
    /// Shape of the luminous area of a photometry export: a point, a line along X or an ellipse.
    /// </summary>
    public enum Shape2D
    {
        Point,
        LineX,
        Ellipse
    }
}
