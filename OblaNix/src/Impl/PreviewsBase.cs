/*
 * Keeps a list of previews and maps it to a Previews storage in which each preview is one stream
 * named after its size in decimal. Loading reads every top-level stream of that storage into a
 * Preview, and saving deletes and rebuilds the storage from the list.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using OblaNix.Abstract;
using OblaNix.Abstract.CompoundFile;
using OblaNix.Abstract.Previews;
using OblaNix.Abstract.System;
using OblaNix.Impl.Previews;

namespace OblaNix.Impl
{
    public abstract class PreviewsBase : IPreviewsBase
    {
        public IList<IPreview> Previews { get; set; } = new List<IPreview>();

        internal void LoadPreviewsStorage(ICFStorage root)
        {
            // Only streams are read; sub-storages inside Previews are filtered out by OfType.
            var streams = root.GetItems(false).OfType<ICFStream>().ToList();
            for (var i = 0; i < streams.Count; i++)
            {
                var stream = streams[i];
                ReadPreview(stream);
            }
        }

        private void ReadPreview(ICFStream stream)
        {
            var preview = new Preview(this);
            using (IBinaryReader reader = new Impl.System.BinaryReader(stream.AsIOStream()))
            {
                // The stream name is parsed as the size with the current culture, so a non-numeric
                // name throws FormatException. Disposing the reader also closes the stream from
                // AsIOStream.
                preview.Read(reader, int.Parse(stream.Name), this);
            }

            Previews.Add(preview);
        }

        internal void SavePreviews(ICFStorage root)
        {
            // Deleting first keeps sizes no longer in the list from surviving; a null or empty
            // list leaves no Previews storage at all.
            root.DeleteSafely("Previews");

            if (Previews == null || !Previews.Any())
            {
                return;
            }

            var previewsStorage = root.GetOrAddStorage("Previews");
            for (var i = 0; i < Previews.Count; i++)
            {
                SavePreview(previewsStorage, i);
            }
        }

        private void SavePreview(ICFStorage root, int index)
        {
            var preview = Previews[index];
            // A preview without picture bytes is skipped and gets no stream.
            if (preview.Picture == null)
            {
                return;
            }

            // The size is written with the invariant culture so the name round-trips through
            // int.Parse; a later preview of the same size replaces the stream of an earlier one.
            var streamName = preview.Size.ToString(CultureInfo.InvariantCulture);
            root.DeleteSafely(streamName);
            using (var dataItemStream = root.GetOrAddStream(streamName))
            using (IBinaryWriter dataItemWriter = new Impl.System.BinaryWriter(dataItemStream))
            {
                preview.Write(dataItemWriter);
            }
        }
    }
}
