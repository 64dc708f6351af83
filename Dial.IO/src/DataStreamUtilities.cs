using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Dial.IO
{
    /// <summary>
    /// Reads objects from BinaryFormatter data, e.g. the update index files of a catalogue. Only the
    /// types that T is made of are read (see <see cref="ToCurrentAssemblySerializationBinder"/>).
    /// </summary>
    public static class DataStreamUtilities
    {
        public static T Deserialize<T>(Stream stream)
        {
            return (T)new BinaryFormatter { Binder = new ToCurrentAssemblySerializationBinder(typeof(T)) }.Deserialize(stream);
        }

        public static T Deserialize<T>(byte[] data)
        {
            using (var stream = new MemoryStream(data))
            {
                return Deserialize<T>(stream);
            }
        }
    }
}
