/*
 * Holds three double arrays of lamp maintenance data and stores each one as an array preceded by
 * its count. Load and Save use the same stream order: LumenFactors, SurvivalFactors, BurningTimes.
 * Each array has its own count, so nothing here makes the three lengths match.
 */
using System;
using System.IO;

using UnifiedLuminaireDataTools.Abstract.LampData;
using UnifiedLuminaireDataTools.Extensions;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.LampData;

public class LampMaintenanceFactors : ItemBase, ILampMaintenanceFactors
	{
	public double[] BurningTimes { get; set; } = Array.Empty<double>();
	public double[] LumenFactors { get; set; } = Array.Empty<double>();
	public double[] SurvivalFactors { get; set; } = Array.Empty<double>();

   #region Overrides of ItemBase

	public override void Load(BinaryReader reader)
		{
		LumenFactors = reader.ReadDoubleArrayWithCount();
		SurvivalFactors = reader.ReadDoubleArrayWithCount();
		BurningTimes = reader.ReadDoubleArrayWithCount();
		}

	public override void Save(BinaryWriter writer)
		{
		BinaryWriterExtensions.WriteArrayWithCount(writer,LumenFactors);
		BinaryWriterExtensions.WriteArrayWithCount(writer,SurvivalFactors);
		BinaryWriterExtensions.WriteArrayWithCount(writer,BurningTimes);
		}

   #endregion
	}
