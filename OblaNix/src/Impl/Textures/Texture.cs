/*
 * Reads and writes a texture held in a compound file: a Params stream with a two-part version
 * followed by parameter data, an optional raw Bitmap picture and an optional Previews storage
 * handled by PreviewsBase. Load and Save work on a storage supplied by a parent model, while
 * LoadFile and SaveFile open or create a standalone compound file and reuse the same stream
 * readers and Save. LoadFile and ImportPicture both end by decoding Picture to derive the mean
 * colour and lightness stored in Params, so a picture must be present by then.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OblaNix.Abstract;
using OblaNix.Abstract.CompoundFile;
using OblaNix.Abstract.System;
using OblaNix.Abstract.Textures;
using OblaNix.CompoundFile;
using OblaNix.Exceptions;
using OblaNix.Extensions;
using OblaNix.Impl._3DModel;
using OblaNix.Impl.Previews;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats;
using SixLabors.ImageSharp.PixelFormats;
using OpenMcdf;

namespace OblaNix.Impl.Textures
{
    /// <summary>
    /// Texture with its parameters, an optional raw picture and previews, kept as streams "Params",
    /// "Bitmap" and "Previews".
    /// </summary>
    public class Texture : PreviewsBase, ITexture
    {
        /// <summary>
        /// The raw fields hold exactly what was read; the properties substitute defaults only when
        /// a field is zero.
        /// </summary>
        private ushort _versionMajor;
        private ushort _versionMinor;

        public IM3dDescr Parent { get; }
        public ushort VersionMajor
        {
            // A stored zero reads as 1, so a new texture writes version 1.3.
            get => _versionMajor == 0 ? (ushort)1 : _versionMajor;
            set => _versionMajor = value;
        }
        public ushort VersionMinor
        {
            get => _versionMinor == 0 ? (ushort)3 : _versionMinor;
            set => _versionMinor = value;
        }
        public byte[] Picture { get; set; }
        public ITextureData Params { get; set; }

        public Texture()
        {
            Params = new Impl.Textures.TextureData();
        }

        /// <summary>
        /// Parent is set only through this constructor and stays null for a texture built with the
        /// parameterless one.
        /// </summary>
        public Texture(IM3dDescr parent):this()
        {
            Parent = parent;
        }

        /// <summary>
        /// Params is required, since GetStream is used for it, while Bitmap and Previews are read
        /// only when present; loaded previews are appended to whatever Previews already holds.
        /// </summary>
        public void Load(ICFStorage storage)
        {
            LoadParams(storage);
            LoadBitmap(storage);
            LoadPreviews(storage);
        }

        private void LoadParams(ICFStorage storage)
        {
            var paramsStream = storage.GetStream("Params");
            LoadParams(paramsStream);
        }

        private void LoadParams(ICFStream cfStream)
        {
            using (var stream = cfStream.AsStreamCopy())
            {
                using (IBinaryReader reader = new Impl.System.BinaryReader(stream))
                {
                    ReadParams(reader);
                    reader.CheckForParsingError();
                }
            }
        }

        private void LoadPreviews(ICFStorage storage)
        {
            if (storage.TryGetStorage("Previews", out var previewStorage))
            {
                LoadPreviewsStorage(previewStorage);
            }
        }

        private void LoadBitmap(ICFStorage storage)
        {
            if (storage.TryGetStream("Bitmap", out var texturesStream))
            {
                ReadBitmap(texturesStream);
            }
        }

        private void ReadBitmap(ICFStream cfStream)
        {
            using (var bitmapStream = cfStream.AsStreamCopy())
            {
                // The buffer is sized to the whole stream and replaces any earlier picture.
                Picture = new byte[bitmapStream.Length];
                bitmapStream.Read(Picture, 0, (int) bitmapStream.Length);
            }
        }

        private void ReadParams(IBinaryReader reader)
        {
            // The minor version handed to Params.Read is the raw field, so a stored 0 reaches the
            // parser as 0, not as the default 3.
            VersionMajor = reader.ReadUInt16();
            VersionMinor = reader.ReadUInt16();
            // Parameters are parsed according to the minor version, which chooses which optional
            // blocks exist.
            Params.Read(reader, _versionMinor);
        }

        public void Save(ICFStorage storage)
        {
            // Parameters are serialised into a memory stream first and then copied into the Params
            // stream.
            using (var paramsStream = storage.GetOrAddStream("Params"))
            {
                using (var mem = new MemoryStream())
                {
                    using (IBinaryWriter writer = new Impl.System.BinaryWriter(mem))
                    {
                        WriteParams(writer);
                        mem.CloneInto(paramsStream);
                    }
                }
            }

            // The old bitmap is always removed, so a null picture leaves no bitmap stream behind.
            storage.DeleteSafely("Bitmap");
            if (Picture != null)
            {
                using (var bitmapStream = storage.GetOrAddStream("Bitmap"))
                {
                    bitmapStream.Write(Picture, 0, Picture.Length);
                }
            }

            // Previews are written last, after Params and Bitmap.
            SavePreviews(storage);
        }

        private void WriteParams(IBinaryWriter writer)
        {
            writer.Write(VersionMajor);
            // Every save writes minor version 3 and leaves the property at 3, whatever minor
            // version was loaded; the major version is kept, or written as 1 if zero.
            VersionMinor = 3;
            writer.Write(VersionMinor);
            Params.Write(writer);
        }

        public void LoadFile(string filename)
        {
            using (ICompoundFile compundFile = new CompoundFile.CompoundFile(filename))
            {
                var rootStorage = compundFile.RootStorage;
                rootStorage.VisitEntriesSafe(LoadTextureFile);
                // This runs after all entries are visited, so Rho and BaseColor read from Params
                // are replaced; a file without a Bitmap entry throws InvalidDataException here.
                CalculateMeanLightnessAndColor();
            }
        }

        private void CalculateMeanLightnessAndColor()
        {
            // The 30 here is only an initial value; it is always overwritten before it is used.
            int lightness = 30;
            // Lightness is returned through the ref parameter alongside the colour.
            var color = CalculateBaseColor(ref lightness);
            Params.Rho = lightness;
            Params.BaseColor = color.ToUInt32();
        }

        private Color3D CalculateBaseColor(ref int lightness)
        {
            if (Picture == null)
            {
                throw new InvalidDataException("Operation failed, image could not be read");
            }

            // Every pixel is copied into one list, so memory grows with the image area.
            var pixel32formats = new List<Rgba32>();

            using (var image = Image.Load<Rgba32>(Picture))
            {
                image.ProcessPixelRows(accessor =>
                {
                    for (var y = 0; y < accessor.Height; y++)
                    {
                        // Each row span is copied with ToArray because the span is only usable
                        // inside this callback.
                        pixel32formats.AddRange(accessor.GetRowSpan(y).ToArray());
                    }
                });
            }

            // The sums use long so large images cannot overflow; each mean stays within 0–255.
            long r = 0, g = 0, b = 0;
            int size;

            size = pixel32formats.Count;

            if (size == 0)
            {
                throw new InvalidDataException("Image file has no pixels");
            }

            for (int i = 0; i < size; i++)
            {
                // Alpha is ignored, so transparent pixels weigh as much as opaque ones.
                r += pixel32formats[i].R;
                b += pixel32formats[i].B;
                g += pixel32formats[i].G;
            }

            byte R, G, B;
            // Integer division truncates, for example red values 255 and 128 give 383 / 2 = 191.
            R = (byte) (r / size);
            G = (byte) (g / size);
            B = (byte) (b / size);

            // A weighted lightness as a percentage, scaled by 0.8. For pure white:
            // (0.294+0.6041+0.1019)*100*0.8 = 80.
            lightness = (int) ((0.294 * R / 2.55 + 0.6041 * G / 2.55 + 0.1019 * B / 2.55) * 0.8);
            return Color3D.FromRGB(R, G, B);
        }

        private void LoadTextureFile(ICFItem obj)
        {
            // Every root entry must be one of these three names, and its kind must match the cast;
            // any other name throws InvalidTextureException.
            switch (obj.Name)
            {
                case "Params":
                    LoadParams((ICFStream) obj);
                    break;
                case "Bitmap":
                    ReadBitmap((ICFStream) obj);
                    break;
                case "Previews":
                    LoadPreviewsStorage((ICFStorage) obj);
                    break;
                default:
                    throw new InvalidTextureException("Unknown entry");
            }
        }

        public void SaveFile(string filename)
        {
            // A new version 3 compound file is built in memory with sector recycling and
            // free-sector erasing, filled by Save and then written to the path.
            using (ICompoundFile cf = new CompoundFile.CompoundFile(CFSVersion.Ver_3, CFSConfiguration.SectorRecycle | CFSConfiguration.EraseFreeSectors))
            {
                var rootStorage = cf.RootStorage;
                Save(rootStorage);
                cf.Save(filename);
            }
        }

        public void ImportPicture(string filename)
        {
            var buffer = File.ReadAllBytes(filename);
            // The detected format is passed on so the scaled pictures can be encoded in the source
            // format.
            using (var image = Image.Load(buffer, out IImageFormat fmt))
            {
                // When the scaling helper returns null, the original file bytes are kept unscaled.
                Picture = ImageTools.GetPictureForScaling(image, 256, fmt);
                if (Picture == null)
                {
                    Picture = buffer;
                }

                // The 64-size picture is produced from the same decoded image, not from the
                // 256-size result.
                var picture64 = ImageTools.GetPictureForScaling(image, 64, fmt);
                if (picture64 == null)
                {
                    picture64 = buffer;
                }

                // Each import adds one more 64-size preview and never removes existing ones.
                var preview = new Preview(this) {Size = 64, Picture = picture64};
                Previews.Add(preview);
            }

            // The average colour and lightness are recomputed from the stored picture, not from
            // the source file.
            CalculateMeanLightnessAndColor();
        }

        public void InitTextureIdAndName(string filename)
        {
            // Each call assigns a fresh random identifier, and the name is the file name without
            // directory or extension.
            Params.TextureId = Guid.NewGuid();
            Params.Name = Path.GetFileNameWithoutExtension(filename);
        }

        public void ExportPicture(string filename)
        {
            // A null or empty picture makes export a no-op, with no file created.
            if (Picture == null || Picture.Length == 0)
            {
                return;
            }

            using (var image = Image.Load(Picture))
            {
                // ImageSharp picks the encoder from the file extension of the target path.
                image.Save(filename);
            }
        }
    }
}
