/*
 * Exposes the framework BinaryWriter through IBinaryWriter with forwarding constructors; disposal
 * closes the output stream unless leaveOpen is true.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using OblaNix.Abstract.System;

namespace OblaNix.Impl.System
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class BinaryWriter : global::System.IO.BinaryWriter, IBinaryWriter
    {
        /// <summary>
        /// The parameterless base constructor writes to Stream.Null.
        /// </summary>
        protected BinaryWriter() : base() { }

        public BinaryWriter(Stream output) : base(output) { }

        public BinaryWriter(Stream output, Encoding encoding) : base(output, encoding) { }

        public BinaryWriter(Stream output, Encoding encoding, Boolean leaveOpen) : base(output, encoding, leaveOpen) { }
    }
}
