/*
 * Reads and writes a Huddle geometry as one whole stream: a fixed ASCII header, a version pair,
 * five counted lists and a closing flag. ReadGeometry seeks to the start and checks the header and
 * major version. It then fills each list through the generic ReadList with a per-item reader.
 * WriteGeometry mirrors that order through WriteList. Surfaces and materials serialize themselves,
 * while vectors go through the reader and writer extensions.
 */
namespace OblaNix.Impl._3DModel
{
    using global::System.Collections.Generic;
    using global::System.IO;
    using global::System.Text;
    using OblaNix.Abstract._3DModel;
    using OblaNix.Abstract.System;
    using OblaNix.Constants;
    using OblaNix.Exceptions;
    using OblaNix.Extensions;
    using OblaNix.Impl.MathTypes;

    /// <summary>
    /// Huddle geometry: the "DlxHuddleGeom" header, the version, then counted lists of points,
    /// texture coordinates, normals, surfaces and materials, and the double-sided flag. The
    /// geometry fills its whole stream, so reading starts at the stream's beginning.
    /// </summary>
    public class HuddleGeometry : IHuddleGeometry
    {
        /// <summary>
        /// Only this major version is read, and the minor version is accepted as stored.
        /// </summary>
        private const int SupportedVersionMajor = 1;

        public int VersionMajor { get; set; } = SupportedVersionMajor;

        public int VersionMinor { get; set; }

        public IList<Vector3D> Points { get; set; } = new List<Vector3D>();

        public IList<Vector2D> TextureCoordinates { get; set; } = new List<Vector2D>();

        public IList<Vector3D> Normals { get; set; } = new List<Vector3D>();

        public IList<HuddleGeometrySurface> Surfaces { get; set; } = new List<HuddleGeometrySurface>();

        public IList<IHuddleMaterial> Materials { get; set; } = new List<IHuddleMaterial>();

        public bool IsDoubleSided { get; set; }

        public void ReadGeometry(IBinaryReader reader)
        {
            // Reading always restarts at offset 0, whatever the stream position was. Writing has
            // no matching seek and starts wherever the writer stands.
            reader.BaseStream.Seek(0, SeekOrigin.Begin);
            // The header is read with exactly its own length and compared as ASCII, so any other
            // leading bytes throw ParsingException.
            var header = Encoding.ASCII.GetString(reader.ReadBytes(ConstantValues.DlxHuddleGeometryHeader.Length));
            if (header != ConstantValues.DlxHuddleGeometryHeader)
            {
                throw new ParsingException(ConstantValues.ParsingErrorMessage);
            }

            // Both version numbers are read before the check. A wrong major version therefore
            // throws InvalidHuddleVersionException while VersionMajor already holds the stored
            // value.
            VersionMajor = reader.ReadInt32();
            VersionMinor = reader.ReadInt32();
            if (VersionMajor != SupportedVersionMajor)
            {
                throw new InvalidHuddleVersionException(ConstantValues.InvalidHuddleHeaderVersionMessage);
            }

            // The list order here (points, texture coordinates, normals, surfaces, materials) must
            // match WriteGeometry exactly.
            Points = ReadList(reader, r => r.ReadVector3D());
            TextureCoordinates = ReadList(reader, r => r.ReadVector2D());
            Normals = ReadList(reader, r => r.ReadVector3D());
            Surfaces = ReadList(reader, r =>
            {
                var surface = new HuddleGeometrySurface();
                surface.Read(r);
                return surface;
            });
            // The explicit type argument is needed. Inferred from the lambda, T would be
            // HuddleMaterial, and IList<HuddleMaterial> cannot be assigned to
            // IList<IHuddleMaterial>.
            Materials = ReadList<IHuddleMaterial>(reader, r =>
            {
                var material = new HuddleMaterial();
                material.Read(r);
                return material;
            });
            // The flag is a 4-byte integer: any nonzero value reads true and is written back as 1.
            IsDoubleSided = reader.ReadInt32() != 0;
        }

        public void WriteGeometry(IBinaryWriter writer)
        {
            writer.Write(Encoding.ASCII.GetBytes(ConstantValues.DlxHuddleGeometryHeader));
            writer.Write(VersionMajor);
            writer.Write(VersionMinor);
            WriteList(writer, Points, (w, x) => w.Write(x));
            WriteList(writer, TextureCoordinates, (w, x) => w.Write(x));
            WriteList(writer, Normals, (w, x) => w.Write(x));
            WriteList(writer, Surfaces, (w, x) => x.Write(w));
            WriteList(writer, Materials, (w, x) => x.Write(w));
            writer.Write(IsDoubleSided ? 1 : 0);
        }

        private static IList<T> ReadList<T>(IBinaryReader reader, global::System.Func<IBinaryReader, T> read)
        {
            var count = reader.ReadInt32();
            // The count is used as the list capacity, so a negative count throws
            // ArgumentOutOfRangeException from the List constructor. A count of 0 gives an empty
            // list.
            var list = new List<T>(count);
            for (var i = 0; i < count; i++)
            {
                list.Add(read(reader));
            }

            return list;
        }

        private static void WriteList<T>(IBinaryWriter writer, IList<T> list, global::System.Action<IBinaryWriter, T> write)
        {
            writer.Write(list.Count);
            foreach (var item in list)
            {
                write(writer, item);
            }
        }
    }
}
