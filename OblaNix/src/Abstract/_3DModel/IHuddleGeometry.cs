/*
 * Describes a geometry as separate lists of 3D points, 2D texture coordinates, normals, surfaces
 * and materials, with a major/minor version pair and a double-sided flag, loaded and saved through
 * binary reader and writer abstractions.
 */
using System.Collections.Generic;
using OblaNix.Abstract.System;
using OblaNix.Impl.MathTypes;
using OblaNix.Impl._3DModel;

namespace OblaNix.Abstract._3DModel
{
    public interface IHuddleGeometry
    {
        int VersionMajor { get; set; }
        int VersionMinor { get; set; }

        IList<Vector3D> Points { get; set; }
        IList<Vector2D> TextureCoordinates { get; set; }
        IList<Vector3D> Normals { get; set; }
        IList<HuddleGeometrySurface> Surfaces { get; set; }
        IList<IHuddleMaterial> Materials { get; set; }

        bool IsDoubleSided { get; set; }

        void ReadGeometry(IBinaryReader reader);
        void WriteGeometry(IBinaryWriter writer);
    }
}
