using System;
using System.Collections.Generic;
using System.Linq;

namespace Structure
{
    /// <summary>A geometry node (Geometry table) with its child geometries and files.</summary>
    [Serializable]
    public class Geometry : BasicFilesObject
    {
        public double SizeX { get; set; }
        public double SizeY { get; set; }
        public double SizeZ { get; set; }
        public int Shape2D { get; set; }
        public int Shape3D { get; set; }
        public int Color { get; set; }
        public bool LinkOnly { get; set; }
        public File TALSALIO { get; set; }
        public List<Geometry> Geometries { get; set; } = new List<Geometry>();
        public List<GeometryOptional> GeometryOptionals { get; set; } = new List<GeometryOptional>();

        /// <summary>The first photometry file (FileCategory 2) of the node.</summary>
        public File PhotometryFile => Files.FirstOrDefault(file => file.FileCategory == (int)StructureEnums.FileCategory.Photometry);
    }

    /// <summary>The light emitting surface of a LEO, with its light distribution (LDC).</summary>
    [Serializable]
    public class PhotometricGeometry : Geometry
    {
        public int LumDistType { get; set; }
        public double LDCRotation { get; set; }
        public bool LampCanOverridePhotometry { get; set; }
        public bool Emergency { get; set; }
        public CHeights CHeights { get; set; }
        public StructureEnums.OverrideModelGeometryEnum OverrideModelGeometryEnum { get; set; }
        public Modifier ModX { get; set; }
        public Modifier ModY { get; set; }
        public Modifier ModZ { get; set; }
        public File LDC => PhotometryFile;

        /// <summary>The geometry values of the surface.</summary>
        public Geometry GeoData => this;

        /// <summary>The lamp socket text of the surface.</summary>
        public LanguageDependentInformation Socket => GetInformation((int)StructureEnums.LanguageDependentInfoTypes.Socket);
    }

    /// <summary>Shift of a surface along one axis.</summary>
    [Serializable]
    public class Modifier
    {
        public double Displacement { get; set; }
    }

    /// <summary>Heights of the luminous sides of a surface in the C0, C90, C180 and C270 planes.</summary>
    [Serializable]
    public class CHeights
    {
        public double HeightC0 { get; set; }
        public double HeightC90 { get; set; }
        public double HeightC180 { get; set; }
        public double HeightC270 { get; set; }
    }

    /// <summary>Technical values of a lamp (Lamp table).</summary>
    [Serializable]
    public class LampValues
    {
        public double Flux { get; set; }
        public double Power { get; set; }
        public string ColorTemperature { get; set; }
        public int ColorIndex { get; set; }
        public bool IsAbsolutePhotometry { get; set; }
        public double CorrectionFactor { get; set; }
        public double Length { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public int Shape { get; set; }
        public double Efficacy { get; set; }
        public string ILCOS { get; set; }
        public string Zvei { get; set; }
        public string Manufacturer { get; set; }
        public string EnergyLabel { get; set; }
        public string SocketType { get; set; }
        public double BeamAngle { get; set; }
        public double UtilityFrequency { get; set; }
        public bool IntegratedBallast { get; set; }
        public string RequiredBallast { get; set; }
        public double LifeTime { get; set; }
        public double Voltage { get; set; }
        public bool IsHidden { get; set; }
    }

    [Serializable]
    public class LampGeometry : Geometry
    {
        public int LampTypeID { get; set; }
        public LampValues LampData { get; set; } = new LampValues();
        public Spectrum SpectrumRef { get; set; }
        public string EanGtin { get; set; }

        public string GetLampColor(int langId) => GetText((int)StructureEnums.LanguageDependentInfoTypes.LampColor, langId);

        public string GetLampColor() => GetLampColor(LangDepInfos.Select(ldi => ldi.LangID).FirstOrDefault());

        public File Picture => Files.FirstOrDefault(file => file.NodeSubType == (int)StructureEnums.FileSubType.Image);
    }

    /// <summary>Control gear or housing part holding lamps (Equipment table).</summary>
    [Serializable]
    public class Equipment : Geometry
    {
        public int NoLamps { get; set; }
        public double TotalLoad { get; set; }
        public bool LampCanOverridePhotometry { get; set; }
        public int Position { get; set; }
        public bool IsDefault { get; set; }

        /// <summary>Node id of the lamp the equipment comes with, -1 for none.</summary>
        public int StandardLampID { get; set; } = -1;
    }

    /// <summary>An LED module: channels of lamp and equipment geometries.</summary>
    [Serializable]
    public class Module : Geometry
    {
        public double TotalLoad { get; set; }
        public List<Channel> Channels { get; set; } = new List<Channel>();
    }

    [Serializable]
    public class Channel : Geometry
    {
        public LampGeometry Lamp => Geometries.OfType<LampGeometry>().LastOrDefault();
        public Equipment Equipment => Geometries.OfType<Equipment>().LastOrDefault();
    }

    [Serializable]
    public class GeometryOptional : BasicFilesObject
    {
        public List<Geometry> Geometries { get; set; } = new List<Geometry>();
    }

    [Serializable]
    public class GeometryCombi : BasicFilesObject
    {
        public List<Geometry> Geometries { get; set; } = new List<Geometry>();
        public List<GeometryCombi> GeometryCombis { get; set; } = new List<GeometryCombi>();
        public List<GeometryOptional> GeometryOptionals { get; set; } = new List<GeometryOptional>();
        public List<GeometryCombiOptional> GeometryCombiOptionals { get; set; } = new List<GeometryCombiOptional>();
    }

    [Serializable]
    public class GeometryCombiOptional : BasicFilesObject
    {
        public List<GeometryCombi> GeometryCombis { get; set; } = new List<GeometryCombi>();
    }

    /// <summary>A spectrum: lines of "wavelength&lt;TAB&gt;value".</summary>
    [Serializable]
    public class Spectrum : BasicObject
    {
        public string Content { get; set; }
    }

    /// <summary>A geometry of an article with its light emitting objects.</summary>
    [Serializable]
    public class DataItem
    {
        public Geometry Geo { get; set; }
        public List<LEO> LEOList { get; set; } = new List<LEO>();
    }

    /// <summary>Light emitting object: a surface, the lamp data lighting it and optional lamp data.</summary>
    [Serializable]
    public class LEO
    {
        public PhotometricGeometry LightEmittingSurface { get; set; }
        public LampData LampData { get; set; }
        public List<LampData> LampDataOptionals { get; set; } = new List<LampData>();
    }

    /// <summary>Lamp, equipment or module of a LEO; optional ones carry the id of their optional node.</summary>
    [Serializable]
    public class LampData : IComparable<LampData>
    {
        public LampGeometry Lamp { get; set; }
        public Equipment Equip { get; set; }
        public Module Module { get; set; }
        public int OptionalID { get; set; }

        public int CompareTo(LampData other) => other == null ? 1 : OptionalID.CompareTo(other.OptionalID);
    }
}
