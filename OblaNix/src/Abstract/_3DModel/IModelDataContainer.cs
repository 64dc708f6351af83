/*
 * Wraps a model file set from a path or raw bytes, exposing its format, geometry and SAT text
 * read-only, with binary read and write.
 */
using OblaNix.Abstract.Enums;
using OblaNix.Abstract.System;

namespace OblaNix.Abstract._3DModel
{
    public interface IModelDataContainer
    {
        GeometricFileType Format { get; }
        IHuddleGeometry HuddleGeometry { get; }
        string SatContent { get; }

        void SetModelFile(string path);
        void SetModelFile(byte[] content);

        void Read(IBinaryReader reader);
        void Write(IBinaryWriter writer);
    }
}
