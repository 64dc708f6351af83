/*
 * Holds a size, position and rotation vector and serializes them. Fields are matched by position
 * only, so Read and Write must keep the same order.
 */
namespace OblaNix.Impl.MathTypes
{
    using OblaNix.Abstract.MathTypes;
    using OblaNix.Abstract.System;
    using OblaNix.Extensions;

    /// <summary>
    /// Size, position and rotation, stored in this order as three vectors (72 bytes).
    /// </summary>
    public class Transformation : ITransformation
    {
        /// <summary>
        /// All three vectors default to new instances, so none of them is null before Read.
        /// </summary>
        public Vector3D Size { get; set; } = new Vector3D();

        public Vector3D Position { get; set; } = new Vector3D();

        public Vector3D Rotation { get; set; } = new Vector3D();

        public void Read(IBinaryReader reader)
        {
            Size = reader.ReadVector3D();
            Position = reader.ReadVector3D();
            Rotation = reader.ReadVector3D();
        }

        public void Write(IBinaryWriter writer)
        {
            writer.Write(Size);
            writer.Write(Position);
            writer.Write(Rotation);
        }
    }
}
