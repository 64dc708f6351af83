/*
 * Holds one preview image as raw encoded bytes with a size tag, reads and writes those bytes
 * without framing, and converts to and from image files through ImageSharp.
 */
using System.IO;
using OblaNix.Abstract;
using OblaNix.Abstract.Previews;
using OblaNix.Abstract.System;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace OblaNix.Impl.Previews
{
    public class Preview : IPreview
    {
        public IPreviewsBase Parent { get; set; }
        public int Size { get; set; }
        public byte[] Picture { get; set; }

        public Preview() { }

        public Preview(IPreviewsBase parent)
        {
            Parent = parent;
        }

        public void Read(IBinaryReader reader, int size, IPreviewsBase parent)
        {
            // Reads as many bytes as the whole underlying stream holds, since Write stores no
            // length; the size argument only sets Size.
            var length = (int) reader.BaseStream.Length;
            Picture = reader.ReadBytes(length);
            Size = size;
            Parent = parent;
        }

        public void Write(IBinaryWriter writer)
        {
            writer.Write(Picture);
        }

        public void ImportFile(string filename)
        {
            var buffer = File.ReadAllBytes(filename);
            using (var image = Image.Load(buffer, out var fmt))
            {
                // The picture is scaled for 64 through ImageTools; if that yields null, the
                // original file bytes are kept. Size is 64 either way.
                Picture = ImageTools.GetPictureForScaling(image, 64, fmt);
                if (Picture == null)
                {
                    Picture = buffer;
                }
            }

            Size = 64;
        }

        public void ExportFile(string filename)
        {
            if (Picture == null || Size == 0)
            {
                return;
            }

            using (var image = Image.Load(Picture))
            {
                image.Save(filename);
            }
        }
    }
}
