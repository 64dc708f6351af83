/*
 * Groups the rotation parameters of three axes and serializes them as three consecutive 36-byte
 * axis records, 108 bytes in all. IsRotatable is true when any of the first three axes is
 * rotatable. Because IsRotatable, Load and Save all index entries 0 to 2, AxisParams must hold at
 * least three entries. The copy constructors build a new AxisData for every source axis.
 */
using OblaNix.Abstract.RalneRen;

using UnifiedLuminaireDataTools.Abstract.DataItem;

using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.DataItem
{
    public class DataItemRotateParams : ItemBase, IDataItemRotateParams
    {
        public IAxisData[] AxisParams { get; set; }

        public bool IsRotatable =>
            AxisParams[0].IsRotatable
            || AxisParams[1].IsRotatable
            || AxisParams[2].IsRotatable;

        public DataItemRotateParams()
        {
            // By default there are three non-rotatable axes, each spanning -180 to 180 with a step
            // of 0.1 and a default of 0.
            AxisParams =
                [
                    new AxisData(){ IsRotatable = false, Default = 0, Max = 180, Min = -180, Step = 0.1},
                    new AxisData(){ IsRotatable = false, Default = 0, Max = 180, Min = -180, Step = 0.1},
                    new AxisData(){ IsRotatable = false, Default = 0, Max = 180, Min = -180, Step = 0.1},  
                ];
        }
        public DataItemRotateParams(IDataItemRotateParams other)
        {
            AxisParams = new IAxisData[other.AxisParams.Length];
            for (var i = 0; i < other.AxisParams.Length; i++)
            {
                // Each axis is rebuilt as a new AxisData, so the copy and the source do not share
                // axis objects.
                AxisParams[i] = new AxisData(other.AxisParams[i]);
            }
        }

        public DataItemRotateParams(IUldDataItemRotateParams other)
        {
            AxisParams = new IAxisData[other.AxisParams.Length];
            for (var i = 0; i < other.AxisParams.Length; i++)
            {
                AxisParams[i] = new AxisData(other.AxisParams[i]);
            }
        }

        public override void Load(BinaryReader reader)
        {
            for (int i = 0; i < 3; i++)
            {
                // Each entry is replaced by a fresh AxisData before reading, so whatever IAxisData
                // objects the array held before are discarded.
                AxisParams[i] = new AxisData();
                AxisParams[i].Load(reader);
            }
        }

        public override void Save(BinaryWriter writer)
        {
            for (int i = 0; i < 3; i++)
            {
                AxisParams[i].Save(writer);
            }
        }
    }
}
