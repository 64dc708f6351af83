/*
 * Reads and writes one item of light-emitting objects. Read replaces Size and the object list from
 * the reader, and Write emits size, count and objects in the same order.
 */
namespace OblaNix.Impl.DataItem
{
    using global::System.Collections.Generic;
    using OblaNix.Abstract;
    using OblaNix.Abstract.DataItem;
    using OblaNix.Abstract.LEO;
    using OblaNix.Abstract.System;
    using OblaNix.Extensions;
    using OblaNix.Impl.LEO;
    using OblaNix.Impl.MathTypes;

    /// <summary>
    /// Contents of the "LightEmittingObjData" stream: the item size, then a count and the
    /// light-emitting objects.
    /// </summary>
    public class DataItem : IDataItem
    {
        public Vector3D Size { get; set; } = new Vector3D();

        public IList<ILightEmittingObject> Leos { get; set; } = new List<ILightEmittingObject>();

        public void Read(IBinaryReader reader, int version, IM3dDescr parent)
        {
            Size = reader.ReadVector3D();
            // A count of zero or less leaves the new list empty.
            var count = reader.ReadInt32();
            // A fresh list is built, so objects from an earlier Read or from an assigned list are
            // not kept.
            Leos = new List<ILightEmittingObject>();
            for (var i = 0; i < count; i++)
            {
                // Each object is built with the parent passed to Read and reads with the same
                // version, so all objects of one item share both.
                var leo = new LightEmittingObject(parent);
                leo.Read(reader, version);
                Leos.Add(leo);
            }

            // Called only after the last object has been read.
            reader.CheckForParsingError();
        }

        public void Write(IBinaryWriter writer)
        {
            writer.Write(Size);
            // The version is not written, only the size, the count and the objects.
            writer.Write(Leos.Count);
            foreach (var leo in Leos)
            {
                leo.Write(writer);
            }
        }
    }
}
