namespace Landeno.PhotometryExport.Model.Enumerations
{
    /// <summary>
    /// Shape of the luminaire housing of a photometry export.
    /// </summary>
    public enum Shape3D
    {
        Rectangle,
        Circle,
        Cylinder,
        Hexagon,
        Octagon,
        Trapezoid,
        Cone,
        Ellipsoid
    }
}
