/*
 * Exposes the framework BinaryReader through IBinaryReader; each constructor forwards its
 * arguments to the base, so the default encoding is UTF-8 and disposal closes the stream unless
 * leaveOpen is true.
 */
using System.IO;
using System.Text;
using OblaNix.Abstract.System;

namespace OblaNix.Impl.System
{
    public class BinaryReader : global::System.IO.BinaryReader, IBinaryReader
    {
        public BinaryReader(Stream input) : base(input)
        {
        }

        public BinaryReader(Stream input, Encoding encoding) : base(input, encoding)
        {
        }

        public BinaryReader(Stream input, Encoding encoding, bool leaveOpen) : base(input, encoding, leaveOpen)
        {
        }
    }
}
