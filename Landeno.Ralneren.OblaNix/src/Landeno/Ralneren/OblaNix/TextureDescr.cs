/*
 * Exposes an OblaNix texture through ITextureDescr. Most properties read and write straight
 * through to Texture.Params and its Spectrum, converting Guid, enum and list values into
 * COM-friendly strings, ints and arrays. Loading a .dtf texture file replaces the wrapped Texture
 * with a new one under the same parent. Other files import only a picture into the current
 * Texture. Load and import failures become WrappedCOMException.
 */
using OblaNix.Abstract.Enums;
using OblaNix.Abstract.Textures;
using OblaNix.Impl;
using OblaNix.Impl.Textures;
using OblaNixLegacy.Impl.Exceptions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Landeno.Ralneren.OblaNix
{
    public class TextureDescr : ITextureDescr {
        internal ITexture Texture;
        private const string DTF_EXTENSION = ".dtf";

        public TextureDescr() {
            Texture = new Texture();
        }

        private TextureDescr(Texture texture) {
            Texture = texture;
        }

        public static implicit operator TextureDescr(Texture texture) {
            return new TextureDescr(texture);
        }

        #region Properties
        /// <summary>
        /// Throws an invalid cast when the parent is not an TalsalioDescr; a null parent becomes null.
        /// </summary>
        public object Parent => (TALSALIODescr) (TalsalioDescr) Texture.Parent;

        public byte[] Picture => Texture.Picture;

        public int Rho {
            get => Texture.Params.Rho;
            set => Texture.Params.Rho = value;
        }

        public uint BaseColor {
            get => Texture.Params.BaseColor;
            set => Texture.Params.BaseColor = value;
        }

        public double Length {
            get => Texture.Params.Length;
            set => Texture.Params.Length = value;
        }

        public double Width {
            get => Texture.Params.Width;
            set => Texture.Params.Width = value;
        }

        public double Rotation {
            get => Texture.Params.Rotation;
            set => Texture.Params.Rotation = value;
        }

        public string Name {
            get => Texture.Params.Name;
            set => Texture.Params.Name = value;
        }

        /// <summary>
        /// Reads back in the standard hyphenated lowercase form. A value written with braces or in
        /// upper case therefore reads back without braces and in lower case. A string that new Guid
        /// cannot parse throws FormatException before Params changes.
        /// </summary>
        public string TextureID {
            get => Texture.Params.TextureId.ToString();
            set => Texture.Params.TextureId = new Guid(value);
        }

        public int Transparency {
            get => Texture.Params.Transparency;
            set => Texture.Params.Transparency = value;
        }

        public int Reflection {
            get => Texture.Params.Reflection;
            set => Texture.Params.Reflection = value;
        }

        public int Roughness {
            get => Texture.Params.Roughness;
            set => Texture.Params.Roughness = value;
        }

        public int MaterialFamily {
            get => Texture.Params.MaterialFamily;
            set => Texture.Params.MaterialFamily = value;
        }

        public int TextureParamType {
            // Casts without a range check, so any int is stored, even one that names no
            // TextureParamType member; SpectrumType below works the same way.
            get => (int) Texture.Params.TextureParamType;
            set => Texture.Params.TextureParamType = (TextureParamType) value;
        }

        public double SpectrumColorTemperature {
            get => Texture.Params.Spectrum.SpectrumColorTemperature;
            set => Texture.Params.Spectrum.SpectrumColorTemperature = value;
        }

        public int SpectrumType {
            get => (int) Texture.Params.Spectrum.SpectrumType;
            set => Texture.Params.Spectrum.SpectrumType = (SpectrumType) value;
        }

        public object SpectrumData {
            // Get returns a new array built from the list. Set binds at run time: a double[] or
            // other sequence of double is copied into a new list. An array typed object[] matches
            // no List<double> constructor and throws a RuntimeBinderException.
            get => Texture.Params.Spectrum.SpectrumData.ToArray();
            set => Texture.Params.Spectrum.SpectrumData = new List<double>((dynamic) value);
        }
        #endregion

        #region Methods
        public void LoadFile(string filename)
        {
            // The parent is carried over so the replacement Texture stays attached to the same
            // owner. On failure this wrapper keeps the new, possibly partly loaded Texture instead
            // of the old one.
            var parent = Texture.Parent;
            
            Texture = new Texture(parent);
            try {
                Texture.LoadFile(filename);
            } catch (Exception exception) {
                throw new WrappedCOMException(exception.Message, exception);
            }
        }

        public void SaveFile(string filename)
        {
            Texture.SaveFile(filename);
        }

        public object SavePictureToSafearray()
        {
            return Texture.Picture;
        }

        public void ImportFile(string filename)
        {
            // Path.GetExtension keeps the dot and == compares case-sensitively. So "wood.dtf"
            // loads as a texture file, while "wood.DTF" or "wood.jpg" falls through to picture
            // import.
            if (Path.GetExtension(filename) == DTF_EXTENSION) {
                var parent = Texture.Parent;
                Texture = new Texture(parent);
                try {
                    Texture.LoadFile(filename);
                } catch (Exception exception) {
                    throw new WrappedCOMException(exception.Message, exception);
                }

                return;
            }

            try {
                // Keeps the current Texture and its other parameters, then sets the ID and name
                // from the file name. If the second step throws, the picture imported by the first
                // stays in place.
                Texture.ImportPicture(filename);
                Texture.InitTextureIdAndName(filename);
            } catch (Exception exception) {
                throw new WrappedCOMException(exception.Message, exception);
            }
        }

        public void ExportFile(string filename)
        {
            // Unlike ImportFile, export exceptions reach the caller unwrapped; SaveFile behaves
            // the same way.
            Texture.ExportPicture(filename);
        }
        #endregion
    }
}
