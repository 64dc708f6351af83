/*
 * Describes one texture: its picture bytes, size and orientation, material values and a Guid-based
 * TextureID exposed as a string. It also carries spectrum settings, file load and save, and
 * picture import and export. Colours are uint values, and enumerated settings cross COM as int.
 * TextureDescr implements this against Texture.Params.
 */
using System.Runtime.InteropServices;
using System;

namespace Landeno.Ralneren.OblaNix {

    [Guid("09EA1114-69C3-43D4-B8F1-C272F5FFC420")]
    [ObsoleteAttribute("This interface is deprecated; Please remove OblaNixLegacy from your project and use OblaNix instead!")]
    public interface ITextureDescr {

        object Parent { get; }

        byte[] Picture { get; }

        int Rho { set; get; }

        uint BaseColor { set; get; }

        double Length { set; get; }

        double Width { set; get; }

        double Rotation { set; get; }

        string Name { set; get; }

        string TextureID { set; get; }

        int Transparency { get; set; }

        int Reflection { get; set; }

        int Roughness { get; set; }

        int MaterialFamily { get; set; }

        int TextureParamType { get; set; }
        double SpectrumColorTemperature { get; set; }

        int SpectrumType { get; set; }

        object SpectrumData { set; get; }

        void LoadFile(string filename);
        void SaveFile(string filename);
        object SavePictureToSafearray();
        void ImportFile(string filename);
        void ExportFile(string filename);
    }
}
