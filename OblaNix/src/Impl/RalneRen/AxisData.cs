/*
 * Serializes one axis's rotation limits. The flag is stored as a 4-byte integer rather than as a
 * bool.
 */
namespace OblaNix.Impl.RalneRen
{
    using OblaNix.Abstract.System;

    /// <summary>
    /// Rotation limits for one axis: a 4-byte flag, then Min, Max, Step and Default (36 bytes).
    /// </summary>
    public class AxisData
    {
        public bool IsRotatable { get; set; }

        public double Min { get; set; }

        public double Max { get; set; }

        public double Step { get; set; }

        public double Default { get; set; }

        public void Read(IBinaryReader reader)
        {
            // Any nonzero value reads as true, so a stored 2 reads true and is written back as 1.
            IsRotatable = reader.ReadInt32() != 0;
            Min = reader.ReadDouble();
            Max = reader.ReadDouble();
            Step = reader.ReadDouble();
            Default = reader.ReadDouble();
        }

        public void Write(IBinaryWriter writer)
        {
            writer.Write(IsRotatable ? 1 : 0);
            writer.Write(Min);
            writer.Write(Max);
            writer.Write(Step);
            writer.Write(Default);
        }
    }
}
