using System.Collections.Generic;
using Landeno.PhotometryExport.Model.Enumerations;

namespace Landeno.PhotometryExport.Model
{
    /// <summary>
    /// A photometry file (its bytes) and the product data that overwrite what the file holds when
    /// it is exported: luminous area, housing, G0 rotation, lamp sets and texts. Lengths in mm.
    /// </summary>
    public class PhotometryFileModel
    {
        public byte[] PhotometryData { get; set; }

        public Shape2D LeoShape { get; set; }

        public double LeoLength { get; set; }

        public double LeoWidth { get; set; }

        public double HeightC0 { get; set; }

        public double HeightC90 { get; set; }

        public double HeightC180 { get; set; }

        public double HeightC270 { get; set; }

        public Shape3D CaseShape { get; set; }

        public double CaseLength { get; set; }

        public double CaseWidth { get; set; }

        public double CaseHeight { get; set; }

        public double G0Rotation { get; set; }

        public List<EquipmentModel> EquipmentModels { get; set; } = new List<EquipmentModel>();

        public string Manufacturer { get; set; }

        public string ArticleNumber { get; set; }

        public string ArticleName { get; set; }

        public string FilePath { get; set; }

        public bool OverwriteDateAndOperator { get; set; }
    }
}
