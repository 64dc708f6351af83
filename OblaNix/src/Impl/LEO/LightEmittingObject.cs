namespace OblaNix.Impl.LEO
{
    using OblaNix.Abstract;
    using OblaNix.Abstract.Enums;
    using OblaNix.Abstract.LEO;
    using OblaNix.Abstract.System;
    using OblaNix.Extensions;
    using OblaNix.Impl.MathTypes;

    /// <summary>
    /// One light-emitting object of a data item: name, transformation and 2D shape; files of
    /// version 2.0 and later add the rotation flag.
    /// </summary>
    public class LightEmittingObject : ILightEmittingObject
    {
        public IM3dDescr Parent { get; }

        public Transformation Transformation { get; } = new Transformation();

        public Shape2D Shape2D { get; set; }

        public string Name { get; set; }

        public bool UseRotationInTALSALIO { get; set; }

        public LightEmittingObject()
        {
        }

        public LightEmittingObject(IM3dDescr parent) => Parent = parent;

        public void Read(IBinaryReader reader, int version)
        {
            Name = reader.ReadUldString();
            Transformation.Read(reader);
            Shape2D = reader.ReadEnum<Shape2D>();

            if (version >= (int)UldVersion.Version_20)
            {
                UseRotationInTALSALIO = reader.ReadInt32() != 0;
            }
        }

        /// <summary>
        /// Always writes the current layout; the document saves its version as 2.0.
        /// </summary>
        public void Write(IBinaryWriter writer)
        {
            writer.WriteUldString(Name);
            Transformation.Write(writer);
            writer.WriteEnum(Shape2D);
            writer.Write(UseRotationInTALSALIO ? 1 : 0);
        }
    }
}
