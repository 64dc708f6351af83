/*
 * Holds one rotation axis's limits (a rotatable flag plus minimum, maximum, step and default
 * angle) and serializes them as a fixed 36-byte little-endian record: a 4-byte integer flag
 * followed by four 8-byte doubles. The copy constructors take the same five values either from any
 * IAxisData or from the OblaNix axis type. Load and Save use identical offsets, so the record
 * round-trips unchanged.
 */
using OblaNix.Abstract.RalneRen;
using OblaNix.Impl.MathTypes;
using System.Buffers.Binary;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.DataItem
{
    public class AxisData : ItemBase, IAxisData
    {
        public bool IsRotatable { get; set; }
        public double Min { get; set; }
        public double Max { get; set; }
        public double Step { get; set; }
        public double Default { get; set; }
        public AxisData() { }
        
        public AxisData(IAxisData other)
        {
            IsRotatable = other.IsRotatable;
            Min = other.Min;
            Max = other.Max;
            Step = other.Step;
            Default = other.Default;      
        }

        public AxisData(OblaNix.Impl.RalneRen.AxisData other)
        {
            IsRotatable = other.IsRotatable;
            Min = other.Min;
            Max = other.Max;
            Step = other.Step;
            Default = other.Default;
        }

        public override void Load(BinaryReader reader)
        {
            // The record is decoded from one stack buffer; the offsets 0, 4, 12, 20 and 28 come
            // from the 4-byte flag followed by consecutive 8-byte doubles.
            Span<byte> span = stackalloc byte[36];
            reader.Read(span);
            // Any nonzero integer counts as rotatable, while Save always writes exactly 1 or 0.
            IsRotatable = BinaryPrimitives.ReadInt32LittleEndian(span) != 0;
            Min = BinaryPrimitives.ReadDoubleLittleEndian(span[4..]);
            Max = BinaryPrimitives.ReadDoubleLittleEndian(span[12..]);
            Step = BinaryPrimitives.ReadDoubleLittleEndian(span[20..]);
            Default = BinaryPrimitives.ReadDoubleLittleEndian(span[28..]);
        }

        public override void Save(BinaryWriter writer)
        {
            Span<byte> span = stackalloc byte[36];
            BinaryPrimitives.WriteInt32LittleEndian(span, IsRotatable ? 1 : 0);
            BinaryPrimitives.WriteDoubleLittleEndian(span[4..], Min);
            BinaryPrimitives.WriteDoubleLittleEndian(span[12..], Max);
            BinaryPrimitives.WriteDoubleLittleEndian(span[20..], Step);
            BinaryPrimitives.WriteDoubleLittleEndian(span[28..], Default);
            // All 36 bytes go to the underlying stream in a single write, using the same layout
            // Load expects.
            writer.BaseStream.Write(span);
        }
    }
}
