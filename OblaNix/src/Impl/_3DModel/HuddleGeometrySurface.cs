/*
 * Serializes one surface as a material index followed by three counted lists of integer indices.
 */
namespace OblaNix.Impl._3DModel
{
    using global::System.Collections.Generic;
    using OblaNix.Abstract.System;

    /// <summary>
    /// One surface of a Huddle geometry: its material and the indices of its points, normals and
    /// texture coordinates.
    /// </summary>
    public class HuddleGeometrySurface
    {
        public int MaterialIndex { get; set; }

        public IList<int> PointIndices { get; set; } = new List<int>();

        public IList<int> NormalIndices { get; set; } = new List<int>();

        public IList<int> TextureCoordinateIndices { get; set; } = new List<int>();

        public void Read(IBinaryReader reader)
        {
            MaterialIndex = reader.ReadInt32();
            // Index lists come in the order points, normals, texture coordinates. This differs
            // from the geometry's order of points, texture coordinates, normals, and Read and
            // Write must both keep this one.
            PointIndices = ReadIndices(reader);
            NormalIndices = ReadIndices(reader);
            TextureCoordinateIndices = ReadIndices(reader);
        }

        public void Write(IBinaryWriter writer)
        {
            writer.Write(MaterialIndex);
            WriteIndices(writer, PointIndices);
            WriteIndices(writer, NormalIndices);
            WriteIndices(writer, TextureCoordinateIndices);
        }

        private static IList<int> ReadIndices(IBinaryReader reader)
        {
            var count = reader.ReadInt32();
            // A negative count makes the List constructor throw ArgumentOutOfRangeException, while
            // zero gives an empty list.
            var indices = new List<int>(count);
            for (var i = 0; i < count; i++)
            {
                indices.Add(reader.ReadInt32());
            }

            return indices;
        }

        private static void WriteIndices(IBinaryWriter writer, IList<int> indices)
        {
            // Each list is written as its count followed by the values, so an empty list is
            // written as the count 0 alone.
            writer.Write(indices.Count);
            foreach (var index in indices)
            {
                writer.Write(index);
            }
        }
    }
}
