/*
 * Describes one LEO descriptor: its parent, and its position, rotation and size as COM variants.
 * It also has a 2D shape code, a name, and a settable UseRotation that is separate from the
 * read-only HasRotation.
 */
using System.Runtime.InteropServices;
using System;

namespace Landeno.Ralneren.OblaNix {
    [Guid("D40C6644-088C-411B-9F20-C382FA336FDD")]
    [ObsoleteAttribute("This interface is deprecated; Please remove OblaNixLegacy from your project and use OblaNix instead!")]
    public interface ILEODescr {

        object Parent { get; }
        object Position { get; set; }
        object Rotation { get; set; }
        object Size { get; set; }
        int Shape2D { get; set; }
        string Name { get; set; }
        bool UseRotation { get; set; }
        bool HasRotation { get; }
    }
}
