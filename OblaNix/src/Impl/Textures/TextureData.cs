/*
 * Holds one texture's parameters and reads them from a versioned binary record in which each
 * version appends fields after the previous ones. Fields absent from an older record keep their
 * constructor defaults, while Write always emits the full layout through TextureParamType.
 */
using System;
using System.Collections.Generic;
using OblaNix.Abstract.Enums;
using OblaNix.Abstract.System;
using OblaNix.Abstract.Textures;
using OblaNix.Extensions;
using OblaNix.Impl._3DModel;

namespace OblaNix.Impl.Textures
{
    public class TextureData : ITextureData
    {
        public int Rho { get; set; }
        public uint BaseColor { get; set; }
        public double Length { get; set; }
        public double Width { get; set; }
        public double Rotation { get; set; }
        public string Name { get; set; }
        public Guid TextureId { get; set; }
        //V1.2
        public int Transparency { get; set; }
        public int Reflection { get; set; }
        public int Roughness { get; set; }
        public int MaterialFamily { get; set; }
        //V1.3
        public Spectrum Spectrum { get; set; }
        public TextureParamType TextureParamType { get; set; }

        /// <summary>
        /// The defaults are a 1 by 1 size, Rho 50, a grey base color built from 128, 128, 128, an
        /// empty GUID and an empty spectrum; the other numbers start at zero and Name at null.
        /// </summary>
        public TextureData()
        {
            Spectrum = new Impl.Textures.Spectrum();
            Length = 1;
            Width = 1;
            Rho = 50;
            BaseColor = Color3D.FromRGB(128, 128, 128).ToUInt32();
            TextureId = Guid.Empty;
        }

        /// <summary>
        /// Version 0 stops after Name; version 1 adds Rotation, version 2 the four material ints,
        /// and version 3 the spectrum and TextureParamType. A version 2 record therefore leaves
        /// Spectrum as the constructor's empty one.
        /// </summary>
        public void Read(IBinaryReader reader, ushort version)
        {
            TextureId = reader.ReadGuid();
            Length = reader.ReadDouble();
            Width = reader.ReadDouble();
            Rho = reader.ReadInt32();
            BaseColor = reader.ReadUInt32();
            Name = reader.ReadUldString();

            if (version >= 1)
            {
                Rotation = reader.ReadDouble();
            }

            if (version >= 2)
            {
                Transparency = reader.ReadInt32();
                Reflection = reader.ReadInt32();
                Roughness = reader.ReadInt32();
                MaterialFamily = reader.ReadInt32();
            }

            if (version >= 3)
            {
                // The spectrum is read as color temperature, type, count and then that many
                // doubles, and it replaces the default Spectrum object.
                var importedColorTemperature = reader.ReadDouble();
                var spectrumType = (SpectrumType) reader.ReadInt32();
                var frequencyCount = reader.ReadInt32();
                var spectrumData = GetSpectrumData(reader, frequencyCount);
                Spectrum = new Impl.Textures.Spectrum
                {
                    SpectrumColorTemperature = importedColorTemperature,
                    SpectrumType = spectrumType,
                    FrequencyCount = frequencyCount,
                    SpectrumData = spectrumData
                };

                TextureParamType = (TextureParamType) reader.ReadInt32();
            }
        }

        public void Write(IBinaryWriter writer)
        {
            writer.WriteGuid(TextureId);

            // The field order matches Read, so the output reads back correctly only when read as
            // version 3 or higher.
            writer.Write(Length);
            writer.Write(Width);
            writer.Write(Rho);
            writer.Write(BaseColor);
            writer.WriteUldString(Name);

            writer.Write(Rotation);

            writer.Write(Transparency);
            writer.Write(Reflection);
            writer.Write(Roughness);
            writer.Write(MaterialFamily);

            writer.Write(Spectrum.SpectrumColorTemperature);
            writer.Write((int) Spectrum.SpectrumType);
            writer.Write(Spectrum.FrequencyCount);
            // Read takes exactly FrequencyCount doubles, so the count and the list length must
            // agree for the record to read back.
            for (int i = 0; i < Spectrum.SpectrumData.Count; i++)
            {
                var data = Spectrum.SpectrumData[i];
                writer.Write(data);
            }

            writer.Write((int) TextureParamType);
        }

        /// <summary>
        /// Reads frequencyCount doubles in order; zero or a negative count gives an empty list, and
        /// a count of 4 consumes 32 bytes.
        /// </summary>
        private IList<double> GetSpectrumData(IBinaryReader reader, int frequencyCount)
        {
            var freqCount = frequencyCount;
            var data = new List<double>();
            for (var i = 0; i < freqCount; i++)
            {
                data.Add(reader.ReadDouble());
            }

            return data;
        }
    }
}
