/*
 * Holds an RGB colour as doubles with a two-part Major/Minor tag, packs it into a 32-bit value and
 * computes it from the linked HLS colour. HLStoRGB reads Hls, which must be set first, and
 * HuddleMaterial links the two objects to each other.
 */
namespace OblaNix.Impl._3DModel
{
    using global::System;
    using OblaNix.Abstract._3DModel;
    using OblaNix.Abstract.System;
    using OblaNix.Constants;

    /// <summary>
    /// An RGB colour with channels in [0, 255]; packed as 0xAARRGGBB (opaque) by <see cref="ToUInt32"/>.
    /// </summary>
    public class Color3D : IColor3D
    {
        /// <summary>
        /// The Dx4 constants are only defaults, and Load replaces both with the stored values.
        /// </summary>
        public ushort Major { get; set; } = ConstantValues.Dx4Major;

        public ushort Minor { get; set; } = ConstantValues.Dx4Minor;

        public double Red { get; set; }

        public double Green { get; set; }

        public double Blue { get; set; }

        /// <summary>
        /// The HLS colour that <see cref="HLStoRGB"/> converts from.
        /// </summary>
        public IColorHLS Hls { get; set; }

        public Color3D()
        {
        }

        public Color3D(uint argb)
        {
            // The byte casts keep only the low byte of each shifted value, so the alpha byte is
            // dropped. With the 0xAARRGGBB layout, 0xFF336699 gives Red 51, Green 102 and Blue
            // 153.
            Red = (byte)(argb >> (2 * ConstantValues.LengthOf1Byte));
            Green = (byte)(argb >> ConstantValues.LengthOf1Byte);
            Blue = (byte)argb;
        }

        public static Color3D FromRGB(byte red, byte green, byte blue) =>
            new Color3D { Red = red, Green = green, Blue = blue };

        public void Load(IBinaryReader reader)
        {
            Major = reader.ReadUInt16();
            Minor = reader.ReadUInt16();
            Red = reader.ReadDouble();
            Green = reader.ReadDouble();
            Blue = reader.ReadDouble();
        }

        public void Write(IBinaryWriter writer)
        {
            writer.Write(Major);
            writer.Write(Minor);
            writer.Write(Red);
            writer.Write(Green);
            writer.Write(Blue);
        }

        /// <summary>
        /// Alpha is always 0xFF, and ToByte rounds and clamps each channel before it is shifted.
        /// </summary>
        public uint ToUInt32() =>
            0xFF000000u
            | ((uint)ToByte(Red) << (2 * ConstantValues.LengthOf1Byte))
            | ((uint)ToByte(Green) << ConstantValues.LengthOf1Byte)
            | ToByte(Blue);

        public void HLStoRGB()
        {
            var l = Hls.Lightness / 100d;
            var s = Hls.Saturation / 100d;
            // Zero saturation means a grey: all channels equal the lightness scaled by DByteMax,
            // and the hue is ignored.
            if (s < ConstantValues.DEpsilon)
            {
                Red = Green = Blue = l * ConstantValues.DByteMax;
                return;
            }

            // Example: lightness 50 and saturation 100 give l 0.5, s 1, m2 1 and m1 0. Hue 0 then
            // yields Red = DByteMax and Green = Blue = 0.
            var m2 = l <= 0.5 ? l * (1 + s) : l + s - l * s;
            var m1 = 2 * l - m2;
            Red = HueToValue(m1, m2, Hls.Hue + 120) * ConstantValues.DByteMax;
            Green = HueToValue(m1, m2, Hls.Hue) * ConstantValues.DByteMax;
            Blue = HueToValue(m1, m2, Hls.Hue - 120) * ConstantValues.DByteMax;
        }

        private static double HueToValue(double m1, double m2, double hue)
        {
            // Wraps any hue, negative or above 360, into [0, 360). For example, -120 becomes 240
            // and 480 becomes 120.
            hue = (hue % 360 + 360) % 360;
            if (hue < 60) return m1 + (m2 - m1) * hue / 60;
            if (hue < 180) return m2;
            if (hue < 240) return m1 + (m2 - m1) * (240 - hue) / 60;
            return m1;
        }

        /// <summary>
        /// Math.Round rounds halves to even, so 2.5 gives 2. Results below 0 or above DByteMax are
        /// clamped before the cast.
        /// </summary>
        private static byte ToByte(double value) => (byte)Math.Max(0, Math.Min(ConstantValues.DByteMax, Math.Round(value)));
    }
}
