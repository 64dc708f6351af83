/*
 * Describes a surface material: a base color held as an HLS color and a 3D color, byte-sized
 * optical values, a calculation-point grid, flags, a family byte and a texture reference kept both
 * as a Guid and as a string, all loadable and savable through binary reader and writer
 * abstractions.
 */
using System;
using OblaNix.Abstract.System;
using OblaNix.Impl.MathTypes;

namespace OblaNix.Abstract._3DModel
{
    public interface IHuddleMaterial
    {
        IColorHLS ColorHLS { get; set; }
        IColor3D BaseColor { get; set; }

        byte DiffReflexion { get; set; }
        byte DiffTransmission { get; set; }

        /// <summary>
        /// Grid counts are 16-bit signed values, while the matching spacings below are
        /// single-precision floats.
        /// </summary>
        short NumCalcPtsX { get; set; }
        short NumCalcPtsY { get; set; }

        float CalcPtsDeltaX { get; set; }
        float CalcPtsDeltaY { get; set; }

        bool UseTrueMinMaxMean { get; set; }
        bool IsLumSurfMat { get; set; }

        byte Transparency { get; set; }
        byte Reflection { get; set; }
        byte Roughness { get; set; }

        byte MaterialFamily { get; set; }
        Guid TextureId { get; set; }
        string TextureIdString { get; set; }

        void SetBaseColor(uint newColor);
        void SetRho(int rho);
        double CalculateRhoFromRGB(IColor3D color);

        void Read(IBinaryReader reader);
        void Write(IBinaryWriter writer);
    }
}
