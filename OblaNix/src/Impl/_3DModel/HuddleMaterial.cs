/*
 * Holds a surface material: a linked HLS and RGB colour pair, reflection and transmission bytes,
 * calculation grid settings, flags and a texture id, all serialized in a fixed order. The
 * constructor links the two colour objects to each other. SetBaseColor and Read update both
 * objects in place, so the link holds, and SetBaseColor then recomputes the HLS values from RGB.
 */
namespace OblaNix.Impl._3DModel
{
    using global::System;
    using OblaNix.Abstract._3DModel;
    using OblaNix.Abstract.System;
    using OblaNix.Extensions;

    /// <summary>
    /// A surface material of a Huddle geometry; written field by field in declaration order.
    /// </summary>
    public class HuddleMaterial : IHuddleMaterial
    {
        public IColorHLS ColorHLS { get; set; }

        public IColor3D BaseColor { get; set; }

        public byte DiffReflexion { get; set; }

        public byte DiffTransmission { get; set; }

        public short NumCalcPtsX { get; set; }

        public short NumCalcPtsY { get; set; }

        public float CalcPtsDeltaX { get; set; }

        public float CalcPtsDeltaY { get; set; }

        public bool UseTrueMinMaxMean { get; set; }

        public bool IsLumSurfMat { get; set; }

        public byte Transparency { get; set; }

        public byte Reflection { get; set; }

        public byte Roughness { get; set; }

        public byte MaterialFamily { get; set; }

        public Guid TextureId { get; set; }

        /// <summary>
        /// The texture id in braces, as the SAT texture attributes write it.
        /// </summary>
        public string TextureIdString
        {
            // Format "B" yields the 32 hex digits with hyphens, inside braces. The setter parses
            // through the Guid(string) constructor, which throws FormatException on unparseable
            // text.
            get => TextureId.ToString("B");
            set => TextureId = new Guid(value);
        }

        public HuddleMaterial()
        {
            // Each colour object refers to the other, so RGBtoHLS and HLStoRGB can run on either
            // one without further setup.
            var baseColor = new Color3D();
            var colorHls = new ColorHLS { Rgb = baseColor };
            baseColor.Hls = colorHls;
            BaseColor = baseColor;
            ColorHLS = colorHls;
        }

        public void SetBaseColor(uint newColor)
        {
            // Only the channels are copied, so BaseColor stays the object that ColorHLS refers to.
            // The alpha byte of newColor is ignored.
            var color = new Color3D(newColor);
            BaseColor.Red = color.Red;
            BaseColor.Green = color.Green;
            BaseColor.Blue = color.Blue;
            ColorHLS.RGBtoHLS();
        }

        /// <summary>
        /// Clamps to the percent range before the cast, so 150 stores 100 and -5 stores 0.
        /// </summary>
        public void SetRho(int rho) => DiffReflexion = (byte)Math.Max(0, Math.Min(100, rho));

        /// <summary>
        /// The weighted lightness of the colour in percent.
        /// </summary>
        public double CalculateRhoFromRGB(IColor3D color) =>
            0.294 * color.Red / 2.55 + 0.6041 * color.Green / 2.55 + 0.1019 * color.Blue / 2.55;

        public void Read(IBinaryReader reader)
        {
            // HLS comes before RGB in the stream, and Write keeps the same order. Both are read
            // into the existing linked objects rather than into new ones.
            ColorHLS.Read(reader);
            BaseColor.Load(reader);
            DiffReflexion = reader.ReadByte();
            DiffTransmission = reader.ReadByte();
            NumCalcPtsX = reader.ReadInt16();
            NumCalcPtsY = reader.ReadInt16();
            CalcPtsDeltaX = reader.ReadSingle();
            CalcPtsDeltaY = reader.ReadSingle();
            // These two flags are single bytes, unlike the 4-byte flags in ColorHLS and
            // HuddleGeometry. Any nonzero value reads true.
            UseTrueMinMaxMean = reader.ReadByte() != 0;
            IsLumSurfMat = reader.ReadByte() != 0;
            Transparency = reader.ReadByte();
            Reflection = reader.ReadByte();
            Roughness = reader.ReadByte();
            MaterialFamily = reader.ReadByte();
            TextureId = reader.ReadGuid();
        }

        public void Write(IBinaryWriter writer)
        {
            ColorHLS.Write(writer);
            BaseColor.Write(writer);
            writer.Write(DiffReflexion);
            writer.Write(DiffTransmission);
            writer.Write(NumCalcPtsX);
            writer.Write(NumCalcPtsY);
            writer.Write(CalcPtsDeltaX);
            writer.Write(CalcPtsDeltaY);
            writer.Write((byte)(UseTrueMinMaxMean ? 1 : 0));
            writer.Write((byte)(IsLumSurfMat ? 1 : 0));
            writer.Write(Transparency);
            writer.Write(Reflection);
            writer.Write(Roughness);
            writer.Write(MaterialFamily);
            writer.WriteGuid(TextureId);
        }
    }
}
