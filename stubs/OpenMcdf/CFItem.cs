// Stands in for the OpenMcdf 2.x CFItem, CFStorage and CFStream, handing on to OpenMcdf 3.3.0 Storage and CfbStream.
using System;
using System.Collections.Generic;
using System.IO;

namespace OpenMcdf
{
    public abstract class CFItem
    {
        public abstract string Name { get; }
        public abstract Guid CLSID { get; set; }
        public bool IsStorage => this is CFStorage;
        public bool IsStream => this is CFStream;
    }

    public class CFStorage : CFItem
    {
        internal readonly Storage Inner;

        internal CFStorage(Storage inner) => Inner = inner;

        public override string Name => Inner.EntryInfo.Name;

        public override Guid CLSID
        {
            get => Inner.CLSID;
            set => Inner.CLSID = value;
        }

        public void VisitEntries(Action<CFItem> action, bool recursive)
        {
            foreach (var entry in Inner.EnumerateEntries())
            {
                if (entry.Type == EntryType.Storage)
                {
                    var storage = new CFStorage(Inner.OpenStorage(entry.Name));
                    action(storage);
                    if (recursive) storage.VisitEntries(action, true);
                }
                else
                {
                    action(new CFStream(Inner, entry.Name));
                }
            }
        }

        public bool TryGetStorage(string name, out CFStorage storage)
        {
            storage = Inner.TryOpenStorage(name, out var inner) ? new CFStorage(inner) : null;
            return storage != null;
        }

        public bool TryGetStream(string name, out CFStream stream)
        {
            stream = Inner.TryGetEntryInfo(name, out var info) && info.Type == EntryType.Stream ? new CFStream(Inner, name) : null;
            return stream != null;
        }

        public CFStorage GetStorage(string name) => new CFStorage(Inner.OpenStorage(name));

        public CFStream GetStream(string name)
        {
            using (Inner.OpenStream(name)) { }
            return new CFStream(Inner, name);
        }

        public CFStorage AddStorage(string name) => new CFStorage(Inner.CreateStorage(name));

        public CFStream AddStream(string name)
        {
            using (Inner.CreateStream(name)) { }
            return new CFStream(Inner, name);
        }

        public void Delete(string name) => Inner.Delete(name);
    }

    /// <summary>
    /// A stream entry; 3.3.0 opens a stream by name from its storage, so the entry keeps both.
    /// </summary>
    public class CFStream : CFItem
    {
        internal readonly Storage Parent;
        private readonly string _name;

        internal CFStream(Storage parent, string name)
        {
            Parent = parent;
            _name = name;
        }

        public override string Name => _name;

        public override Guid CLSID
        {
            get => Parent.TryGetEntryInfo(_name, out var info) ? info.CLSID : Guid.Empty;
            set => throw new NotSupportedException("OpenMcdf 3.3.0 keeps no class id on streams");
        }

        public byte[] GetData()
        {
            using (var stream = Parent.OpenStream(_name))
            {
                var data = new byte[stream.Length];
                var read = 0;
                while (read < data.Length)
                {
                    var n = stream.Read(data, read, data.Length - read);
                    if (n == 0) break;
                    read += n;
                }

                return data;
            }
        }
    }
}

namespace OpenMcdf.Extensions
{
    public static class CFStreamExtensions
    {
        /// <summary>
        /// A read/write stream over the compound-file stream.
        /// </summary>
        public static Stream AsIOStream(this CFStream cfStream) => cfStream.Parent.OpenStream(cfStream.Name);
    }
}
