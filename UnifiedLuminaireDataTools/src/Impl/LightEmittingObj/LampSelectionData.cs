/*
 * Stores one lamp selection record, streamed as a fixed sequence of two 32-bit integers, four
 * strings and two doubles.
 */
using System.IO;
using OblaNix.Extensions;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.LightEmittingObj;

public class LampSelectionData : ItemBase, ILampSelectionData
{
    public string LampType { get; set; } = string.Empty;

    public int ParamsVersion { get; set; }
    public string Manufacturer { get; set; } = string.Empty;
    public string Socket { get; set; } = string.Empty;
    public int DesignationType { get; set; }

    public string ControlGear { get; set; } = string.Empty;
    public double Power { get; set; }

    public double Voltage { get; set; }

    /// <summary>
    /// Fields are read in stream order, which differs from declaration order: ParamsVersion,
    /// LampType, DesignationType, Manufacturer, Socket, ControlGear, Power, Voltage. Save must
    /// write the same order, or every later record in the stream is misread.
    /// </summary>
    public override void Load(BinaryReader reader)
    {
        ParamsVersion = reader.ReadInt32();
        LampType = reader.ReadUldString();
        DesignationType = reader.ReadInt32();
        Manufacturer = reader.ReadUldString();
        Socket = reader.ReadUldString();
        ControlGear = reader.ReadUldString();
        Power = reader.ReadDouble();
        Voltage = reader.ReadDouble();
    }

    public override void Save(BinaryWriter writer)
    {
        writer.Write(ParamsVersion);
        writer.WriteUldString(LampType);
        writer.Write(DesignationType);
        writer.WriteUldString(Manufacturer);
        writer.WriteUldString(Socket);
        writer.WriteUldString(ControlGear);
        writer.Write(Power);
        writer.Write(Voltage);
    }
}
