/*
 * Keeps maintenance factor arrays, one per EnvironmentConditions value, together with a shared
 * Intervals array. The four named properties read and replace entries of one jagged array indexed
 * by the enum's integer value. Load and Save stream Intervals, then a count, then each factor
 * array in index order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Extensions;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.LightEmittingObj;

public class LeoMaintenanceFactors : ItemBase, ILeoMaintenanceFactors
{
    /// <summary>
    /// Number of names in EnvironmentConditions; the constructor uses it to give a new object one
    /// empty factor array per condition.
    /// </summary>
    private static readonly int DefaultEnvironmentConditionsCount = Enum.GetNames<EnvironmentConditions>().Length;

    private double[][] _allFactors;

    public LeoMaintenanceFactors()
    {
        _allFactors = new double[DefaultEnvironmentConditionsCount][];
        for (var i = 0; i < DefaultEnvironmentConditionsCount; i++)
        {
            _allFactors[i] = [];
        }
    }

    public double[] Intervals { get; set; } = [];

    public double[] VeryCleanFactors
    {
        get => _allFactors[(int)EnvironmentConditions.VeryClean];
        set => _allFactors[(int)EnvironmentConditions.VeryClean] = value;
    }

    public double[] CleanFactors
    {
        get => _allFactors[(int)EnvironmentConditions.Clean];
        set => _allFactors[(int)EnvironmentConditions.Clean] = value;
    }

    public double[] NormalFactors
    {
        get => _allFactors[(int)EnvironmentConditions.Normal];
        set => _allFactors[(int)EnvironmentConditions.Normal] = value;
    }

    public double[] DirtyFactors
    {
        get => _allFactors[(int)EnvironmentConditions.Dirty];
        set => _allFactors[(int)EnvironmentConditions.Dirty] = value;
    }

    public bool IsIntervalsValid()
    {
        var intervals = Intervals;
        if (intervals == null)
            return false;

        return intervals.Length != 0;
    }

    /// <summary>
    /// Returns true only when the condition's integer value indexes an existing entry that is
    /// non-null and non-empty. A null _allFactors makes maxLength null, and the lifted comparison
    /// then yields false.
    /// </summary>
    public bool IsFactoryValid(EnvironmentConditions condition)
    {
        var maxLength = _allFactors?.Length;
        var conditionLevel = (int)condition;

        if (maxLength > conditionLevel)
        {
            var valuesForGivenEnvironment = _allFactors[(int)condition];
            if (valuesForGivenEnvironment == null)
                return false;

            return valuesForGivenEnvironment.Length != 0;
        }

        return false;
    }

    public override void Load(BinaryReader reader)
    {
        // Both are reset first. The factor array is recreated with null entries, so a stored count
        // of zero or less leaves them null, and IsFactoryValid then reports every condition as
        // invalid.
        Intervals = [];
        _allFactors = new double[DefaultEnvironmentConditionsCount][];

        Intervals = reader.ReadDoubleArrayWithCount();

        // A positive count replaces the array with one of exactly that length; for example, 4
        // stored arrays give entries indexed 0 to 3.
        var count = reader.ReadInt32();
        if (count <= 0)
            return;

        var factors = new List<double[]>();
        for (var i = 0; i < count; i++)
        {
            factors.Add(reader.ReadDoubleArrayWithCount());
        }

        _allFactors = factors.ToArray();
    }

    public override void Save(BinaryWriter writer)
    {
        writer.WriteArrayWithCount(Intervals);

        writer.Write(_allFactors.Length);

        foreach (var factors in _allFactors)
        {
            writer.WriteArrayWithCount(factors);
        }
    }
}
