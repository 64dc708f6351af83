using System;
using System.Collections.Generic;
using System.Linq;
using Structure.LUMsearchManufFeatures;

namespace Structure
{
    /// <summary>
    /// A luminaire of the catalogue with everything DBA reads below it: files, geometries (with their
    /// LEOs, lamps and equipment), optional and combined geometries, LUMsearch applications, mounting.
    /// </summary>
    [Serializable]
    public class Article : BasicFilesObject
    {
        public string Manufacturer { get; set; }
        public string Ean { get; set; }
        public string InternalIdentifier { get; set; }
        public int LumDistType { get; set; }
        public File Picture { get; set; }
        public Mounting MountingNode { get; set; }
        public MountingOptionals MountingOptionalsNode { get; set; }
        public List<DesignCategory> DesignCategories { get; set; } = new List<DesignCategory>();
        public List<Geometry> Geometries { get; set; } = new List<Geometry>();
        public List<GeometryOptional> GeometryOptionals { get; set; } = new List<GeometryOptional>();
        public List<GeometryCombi> GeometryCombis { get; set; } = new List<GeometryCombi>();
        public List<GeometryCombiOptional> GeometryCombiOptionals { get; set; } = new List<GeometryCombiOptional>();
        public List<LUMsearchApplication> LUMSearchApplications { get; set; } = new List<LUMsearchApplication>();
        public List<Region> Regions { get; set; } = new List<Region>();
        public int ProductTypeID { get; set; }
        public int ArticleInfoID { get; set; }
        public string IkRating { get; set; }
        public string UpdateGUID { get; set; }
        public DateTime LastModified { get; set; }
        public File M4D { get; set; }

        public string GetAdvertisementText(int langId) => GetText((int)StructureEnums.LanguageDependentInfoTypes.AdvertisementText, langId);

        /// <summary>The lamp data of every LEO of the article: its own, then its optional ones.</summary>
        public List<LampData> GetLampData() =>
            ULDEngine.GetDataItems(this).SelectMany(dataItem => dataItem.LEOList)
                .SelectMany(leo => new[] { leo.LampData }.Concat(leo.LampDataOptionals)).Where(lampData => lampData != null).ToList();

        public List<LampGeometry> GetLamps() => GetLampData().Where(lampData => lampData.Lamp != null).Select(lampData => lampData.Lamp).Distinct().ToList();

        public List<Equipment> GetEquipments() => GetLampData().Where(lampData => lampData.Equip != null).Select(lampData => lampData.Equip).ToList();

        /// <summary>The equipment the article is delivered with: the default one of the optional lamp data, else the first LEO's.</summary>
        public Equipment GetDefaultEquipment() => DefaultLampData()?.Equip;

        public LampGeometry GetDefaultLamp() => DefaultLampData()?.Lamp;

        private LampData DefaultLampData()
        {
            var lampData = GetLampData();
            return lampData.FirstOrDefault(data => data.Equip != null && data.Equip.IsDefault) ?? lampData.FirstOrDefault();
        }

        /// <summary>The size of the first data item with LEOs (in metres).</summary>
        public Dimensions GetFirstDataItemWithLeoDimensionsInMeter()
        {
            var geometry = ULDEngine.GetDataItems(this).FirstOrDefault(dataItem => dataItem.LEOList.Count > 0)?.Geo;
            return geometry == null ? new Dimensions() : new Dimensions { X = geometry.SizeX, Y = geometry.SizeY, Z = geometry.SizeZ };
        }

        /// <summary>The article's LUMsearch features (PDFs, deep links, pictures, sketches, applications, photometric files).</summary>
        public LUMsearchManufFeatures.LUMsearchManufFeatures LUMSearchManufFeatures => new LUMsearchManufFeatures.LUMsearchManufFeatures(this);
    }

    /// <summary>Sizes along the three axes.</summary>
    [Serializable]
    public class Dimensions
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public static Dimensions operator *(Dimensions dimensions, double factor) =>
            new Dimensions { X = dimensions.X * factor, Y = dimensions.Y * factor, Z = dimensions.Z * factor };
    }

    /// <summary>A sales region an article is offered in.</summary>
    [Serializable]
    public class Region : BasicObject
    {
    }

    /// <summary>An application picture of an article with its name and description texts.</summary>
    [Serializable]
    public class LUMsearchApplication : BasicObject
    {
        public File Picture { get; set; }

        public LanguageDependentInformation Description =>
            LangDepInfos.FirstOrDefault(ldi => ldi.InformationTypeID == (int)StructureEnums.LanguageDependentInfoTypes.Description);

        public LanguageDependentInformation GetNameLDI() =>
            LangDepInfos.FirstOrDefault(ldi => ldi.InformationTypeID == (int)StructureEnums.LanguageDependentInfoTypes.Name);
    }

    /// <summary>The mounting of an article (its type names are in the MountingType table).</summary>
    [Serializable]
    public class Mounting : BasicObject
    {
        public int MountingType { get; set; }
        public int RalnerenMountingType { get; set; }
        public double DefaultDistance { get; set; }
        public double MountingHeight { get; set; }
    }

    /// <summary>The further mountings an article can have.</summary>
    [Serializable]
    public class MountingOptionals : BasicObject
    {
        public List<Mounting> Mountings { get; set; } = new List<Mounting>();
    }

    /// <summary>A node id with its kind, as GetTopNodes/GetSubNodes/GetParentNodes return them.</summary>
    [Serializable]
    public class Node
    {
        public int Id { get; set; }
        public int NodeType { get; set; }
        public int NodeSubType { get; set; }
        public string InternalName { get; set; }
        internal int SortNo { get; set; }
        public StructureEnums.NodeTypes Type => (StructureEnums.NodeTypes)NodeType;
        public StructureEnums.NodeSubTypes SubType => (StructureEnums.NodeSubTypes)NodeSubType;
    }

    /// <summary>The label (display name) of the catalogue database.</summary>
    [Serializable]
    public class DatabaseLabel : BasicObject
    {
    }

    /// <summary>A design category (a node with texts, e.g. of a lamp type).</summary>
    [Serializable]
    public class DesignCategory : BasicObject
    {
        public int DxID => ID;
    }

    /// <summary>Manufacturer information of the catalogue (ManufacturerInfo table).</summary>
    [Serializable]
    public class ManufacturerInfo
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Mail { get; set; }
        public string Url { get; set; }
        public string Adress { get; set; }
        public string DbVersion { get; set; }
        public Dictionary<int, string> DbVersionText { get; set; } = new Dictionary<int, string>();
        public File Logo { get; set; }

        /// <summary>The database version text in a language, the base one where it has none.</summary>
        public string GetDBVersion(int lcid) =>
            DbVersionText.TryGetValue(lcid, out var text) && !string.IsNullOrEmpty(text) ? text : DbVersion;
    }
}
