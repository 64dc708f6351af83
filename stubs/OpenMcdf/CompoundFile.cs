// Stands in for the OpenMcdf 2.x CompoundFile (in-memory compound file, Update mode over a stream, ShrinkCompoundFile),
// handing on to OpenMcdf 3.3.0 RootStorage.
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace OpenMcdf
{
    public class CompoundFile : IDisposable
    {
        private static readonly ConditionalWeakTable<Stream, CompoundFile> OpenOnStream = new ConditionalWeakTable<Stream, CompoundFile>();

        private readonly Stream _stream;
        private readonly bool _ownsStream;
        private RootStorage _root;

        public CFStorage RootStorage { get; }

        public CompoundFile() : this(CFSVersion.Ver_3, CFSConfiguration.Default) { }

        public CompoundFile(CFSVersion cfsVersion, CFSConfiguration configFlags)
        {
            _stream = new MemoryStream();
            _ownsStream = true;
            _root = OpenMcdf.RootStorage.Create(_stream, cfsVersion == CFSVersion.Ver_4 ? Version.V4 : Version.V3, StorageModeFlags.LeaveOpen);
            RootStorage = new CFStorage(_root);
        }

        /// <summary>
        /// Read-only mode: the file is loaded into memory; changes reach a file only through Save.
        /// </summary>
        public CompoundFile(string fileName) : this(new MemoryStream(File.ReadAllBytes(fileName)), true) { }

        public CompoundFile(string fileName, CFSUpdateMode updateMode, CFSConfiguration configParameters)
            : this(updateMode == CFSUpdateMode.Update ? new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite) : (Stream)new MemoryStream(File.ReadAllBytes(fileName)), true) { }

        /// <summary>
        /// Update mode writes through to the given stream on Commit; read-only mode works on a copy.
        /// </summary>
        public CompoundFile(Stream stream, CFSUpdateMode updateMode, CFSConfiguration configParameters)
            : this(updateMode == CFSUpdateMode.Update ? stream : Copy(stream), updateMode != CFSUpdateMode.Update) { }

        public CompoundFile(Stream stream) : this(Copy(stream), true) { }

        private CompoundFile(Stream stream, bool ownsStream)
        {
            _stream = stream;
            _ownsStream = ownsStream;
            _stream.Position = 0;
            _root = OpenMcdf.RootStorage.Open(_stream, StorageModeFlags.LeaveOpen);
            RootStorage = new CFStorage(_root);
            if (!ownsStream) OpenOnStream.Add(stream, this);
        }

        private static Stream Copy(Stream stream)
        {
            var copy = new MemoryStream();
            stream.Position = 0;
            stream.CopyTo(copy);
            return copy;
        }

        public void Commit() => _root.Flush();

        public void Commit(bool releaseMemory) => _root.Flush();

        public void Save(string fileName)
        {
            using (var file = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                Save(file);
            }
        }

        public void Save(Stream stream)
        {
            _root.Flush();
            _stream.Position = 0;
            _stream.CopyTo(stream);
        }

        /// <summary>
        /// Rewrites the compound file held by the stream without its free sectors.
        /// </summary>
        public static void ShrinkCompoundFile(Stream s)
        {
            if (OpenOnStream.TryGetValue(s, out var open))
            {
                open._root.Flush(true);
                return;
            }

            using (var root = OpenMcdf.RootStorage.Open(s, StorageModeFlags.LeaveOpen))
            {
                root.Flush(true);
            }
        }

        public void Dispose()
        {
            _root?.Dispose();
            _root = null;
            if (_ownsStream) _stream.Dispose();
            else OpenOnStream.Remove(_stream);
        }
    }
}
