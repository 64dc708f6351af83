/*
 * Holds a leo's size, shape, socket and Ldc. GetDefaultLdc resolves which Ldc applies: the leo's
 * own, the matching equipment's, or that equipment's first lamp's.
 */
using System.Collections.Generic;
using System.Linq;

namespace Landeno.PlugInComponents.Model;

public class Leo : BaseAttributes
{
    public int Ldc { get; set; }
    public bool UseLampOrEquipmentPhotometry { get; set; }
    public string? Socket { get; set; }
    public List<ModifiedLdc>? LdcModifications { get; set; }
    public Article? UsedInArticle { get; set; }
    public double SizeX { get; set; }
    public double SizeY { get; set; }
    public double SizeZ { get; set; }
    public int Shape { get; set; }
    public bool IsEmergency { get; set; }

    public int GetDefaultLdc()
    {
        if (!UseLampOrEquipmentPhotometry)
        {
            return Ldc;
        }

        // Requires UsedInArticle and its Equipments to be set and an equipment whose LeoId equals
        // this NodeId; otherwise First throws InvalidOperationException or a null access throws.
        var equipment = UsedInArticle!.Equipments!.First(equipment => equipment.LeoId == NodeId);
        // Example: with UseLampPhotometry true and lamps whose Ldc values are 7 then 9, this
        // returns 7; with it false, it returns the equipment's own Ldc.
        return equipment.UseLampPhotometry ? equipment.Lamps!.First().Ldc : equipment.Ldc;
    }
}
