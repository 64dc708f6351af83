/*
 * Reads one equipment entry out of a flat string array, where each entry takes six consecutive
 * slots starting at slot 26.
 */
namespace PhotometryExport
{
    public class PhotometryStdEquipment
    {
        private readonly string[] _fileData;
        private readonly long _index;
        public PhotometryStdEquipment(long index, string[] fileData)
        {
            _index = index;
            _fileData = fileData;
        }
        public PhotometryStdEquipment() { }
        /// <summary>
        /// For index 1 the slots are 32 to 37: lamp count at 32 and total load at 37. This count
        /// goes through Convert.ToInt32, so non-numeric text throws instead of being handled by
        /// Parse.
        /// </summary>
        public int NrLamps => System.Convert.ToInt32(_fileData[_index*6 + 26]);
        public string LampType => _fileData[_index*6 + 27];
        /// <summary>
        /// Returns whatever value Parse.ToInt64 writes to res, without checking its result.
        /// </summary>
        public long TotalFlux { get { Parse.ToInt64(_fileData[_index * 6 + 28], out var res); return res; } }
        public string LampColor => _fileData[_index*6 + 29];
        public string ColorIndex => _fileData[_index*6 + 30];
        public double TotalLoad { get { var res = 0.0; Parse.ToDouble(_fileData[_index * 6 + 31], out res); return res; } }
    }
}
