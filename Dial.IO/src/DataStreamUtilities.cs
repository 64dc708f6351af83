using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Dial.IO
{
    /// <summary>
    /// Reads objects from BinaryFormatter data, e.g. the update index files of a catalogue.
    /// </summary>
    public static class DataStreamUtilities
    {
        public static object Deserialize(Stream stream)
        {
            return new BinaryFormatter().Deserialize(stream);
        }

        public static object Deserialize(byte[] data)
        {
            using (var stream = new MemoryStream(data))
            {
                return Deserialize(stream);
            }
        }
    }
}
