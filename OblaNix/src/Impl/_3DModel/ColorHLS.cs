/*
 * Holds an HLS colour with the same Major/Minor tag as Color3D, plus a flag stored as a 4-byte
 * integer, and serializes it. RGBtoHLS derives the values from the linked Rgb colour and needs Rgb
 * set first.
 */
namespace OblaNix.Impl._3DModel
{
    using global::System;
    using OblaNix.Abstract._3DModel;
    using OblaNix.Abstract.System;
    using OblaNix.Constants;

    /// <summary>
    /// An HLS colour (hue [0, 360], lightness and saturation [0, 100]) beside the RGB colour it is
    /// converted from.
    /// </summary>
    public class ColorHLS : IColorHLS
    {
        public ushort Major { get; set; } = ConstantValues.Dx4Major;

        public ushort Minor { get; set; } = ConstantValues.Dx4Minor;

        public bool Dummy { get; set; }

        public double Hue { get; set; }

        public double Lightness { get; set; }

        public double Saturation { get; set; }

        /// <summary>
        /// The RGB colour that <see cref="RGBtoHLS"/> converts from.
        /// </summary>
        public IColor3D Rgb { get; set; }

        public void Read(IBinaryReader reader)
        {
            Major = reader.ReadUInt16();
            Minor = reader.ReadUInt16();
            Dummy = reader.ReadInt32() != 0;
            Hue = reader.ReadDouble();
            Lightness = reader.ReadDouble();
            Saturation = reader.ReadDouble();
        }

        public void Write(IBinaryWriter writer)
        {
            writer.Write(Major);
            writer.Write(Minor);
            writer.Write(Dummy ? 1 : 0);
            writer.Write(Hue);
            writer.Write(Lightness);
            writer.Write(Saturation);
        }

        public void RGBtoHLS()
        {
            // Channels are scaled to [0, 1] by DByteMax, while Lightness and Saturation are stored
            // in percent.
            var r = Rgb.Red / ConstantValues.DByteMax;
            var g = Rgb.Green / ConstantValues.DByteMax;
            var b = Rgb.Blue / ConstantValues.DByteMax;
            var max = Math.Max(r, Math.Max(g, b));
            var min = Math.Min(r, Math.Min(g, b));
            var l = (max + min) / 2;
            Lightness = l * 100;
            // For greys the hue is undefined, so Hue and Saturation are both set to 0.
            if (max - min < ConstantValues.DEpsilon)
            {
                Hue = 0;
                Saturation = 0;
                return;
            }

            var d = max - min;
            // Pure red (1, 0, 0) gives l 0.5, d 1 and Saturation 1 / 1 * 100 = 100.
            Saturation = (l <= 0.5 ? d / (max + min) : d / (2 - max - min)) * 100;
            // Comparing with == is exact because max is one of r, g and b. Example: r 1, g 0, b
            // 0.5 gives d 1, h -0.5 and Hue (-30 + 360) % 360 = 330.
            var h = max == r ? (g - b) / d : max == g ? 2 + (b - r) / d : 4 + (r - g) / d;
            Hue = (h * 60 + 360) % 360;
        }
    }
}
