namespace StructureEnums
{
    /// <summary>Outline of a light emitting surface (Geometry.Shape2D).</summary>
    public enum Shape2D
    {
        Rectangle = 0,
        Circular = 1,
        Disk = 2,
        Ellipse = 3,
        Line = 4,
        LineX = 5,
        Point = 6,
        Cuboid = 7,
    }

    /// <summary>Whether a surface keeps its own size or takes the size of the luminaire's 3D model (Geometry.OverrideModelGeometry).</summary>
    public enum OverrideModelGeometryEnum
    {
        UseGeometrySize = 0,
        UseModelSize = 1,
    }
}
