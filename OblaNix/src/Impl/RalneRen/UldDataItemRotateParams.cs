/*
 * Groups three AxisData records, one per axis. They are created with ±180 limits and filled in
 * place by Read, while Read and Write walk the array in index order.
 */
namespace OblaNix.Impl.RalneRen
{
    using global::System.Linq;
    using OblaNix.Abstract.RalneRen;
    using OblaNix.Abstract.System;

    /// <summary>
    /// Rotation limits for the X, Y and Z axes, stored as three <see cref="AxisData"/> records.
    /// </summary>
    public class UldDataItemRotateParams : IUldDataItemRotateParams
    {
        public AxisData[] AxisParams { get; set; }

        /// <summary>
        /// True if any axis is rotatable. After construction every flag is false, so this stays
        /// false until Read sets one.
        /// </summary>
        public bool IsRotatable => AxisParams.Any(x => x.IsRotatable);

        public UldDataItemRotateParams()
        {
            AxisParams = new[]
            {
                new AxisData { Min = -180, Max = 180 },
                new AxisData { Min = -180, Max = 180 },
                new AxisData { Min = -180, Max = 180 },
            };
        }

        public void Read(IBinaryReader reader)
        {
            // The record count comes from the array length, not from the stream. Assigning an
            // array of another length changes how many records are read and written.
            foreach (var axis in AxisParams)
            {
                axis.Read(reader);
            }
        }

        public void Write(IBinaryWriter writer)
        {
            foreach (var axis in AxisParams)
            {
                axis.Write(writer);
            }
        }
    }
}
