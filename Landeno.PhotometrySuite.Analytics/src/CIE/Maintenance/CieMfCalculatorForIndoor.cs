/*
 * Computes the parts of an indoor maintenance factor. Lamp lumen maintenance and lamp survival
 * come from static rows sampled on a fixed burning-hour grid, and luminaire maintenance comes from
 * per-luminaire rows of interval and environment values. Room surface maintenance comes from
 * simulating a synthetic room twice. The lamp methods share GetStopIndex, which finds where a
 * lamp's survival row ends, and pass the hour grid, the row and that stop index to base-class
 * routines. GetRmf builds a room and a one-luminaire field, reads the result, lowers the ceiling
 * and wall reflectances on the same room object, reads again and returns the ratio.
 */
using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Analytics.CIE.Utilization;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Analytics.CIE.Maintenance;

/// <summary>
/// All lookup data sits in static fields shared by every instance, and the class declares no
/// instance fields of its own.
/// </summary>
public class CieMfCalculatorForIndoor : CieMfCalculator, ICieMfCalculatorForIndoor
{
    /// <summary>
    /// Burning-hour grid shared by both lamp tables: position i of every LLMF and LSF row holds the
    /// value at EnvironmentConditions[i] hours, so each row must keep exactly these 12 positions.
    /// </summary>
    private static readonly int[] EnvironmentConditions =
    {
        100, 500, 1000, 2000, 4000, 6000, 8000,
        10000, 12000, 15000, 20000, 30000,
    };

    /// <summary>
    /// Lumen maintenance per lamp type, where a 0 marks hours past the end of the data and is not a
    /// real factor. GetLlmf takes its stop index from the LSF row, not from this row: S16 has
    /// twelve non-zero values here, but its LSF row yields a stop index of 9.
    /// </summary>
    private static readonly Dictionary<CieMfLampType, double[]> LlmfTable = new()
    {
        // T-05 = 特殊用途光源(T) - 温度(t) - 05
        { CieMfLampType.T12, new[] { 1.00, 0.97, 0.93, 0, 0, 0, 0, 0, 0, 0, 0, 0 } },

        // T-04_1 = 白炽灯(T) - 白炽灯(T) - 04 - 1
        { CieMfLampType.T, new[] { 1.00, 0.99, 0.97, 0.95, 0, 0, 0, 0, 0, 0, 0, 0 } },

        // T-03 = 荧光灯(T) - 管式白炽灯(t) - 03
        { CieMfLampType.T26, new[] { 1.00, 0.99, 0.98, 0.97, 0.93, 0.92, 0.90, 0.90, 0.90, 0.90, 0.90, 0 } },

        // T-02 = 荧光灯(T) - 直管形(t) - 02
        { CieMfLampType.T38, new[] { 1.00, 0.99, 0.98, 0.97, 0.93, 0.92, 0.90, 0.90, 0.90, 0.90, 0, 0 } },

        // 无此项=== T-02_1 = 荧光灯(T) - 管形(t) - 02 = 1
        { CieMfLampType.FluorescentTubeTypeOne, new[] { 1.00, 0.98, 0.96, 0.95, 0.87, 0.84, 0.81, 0.79, 0.77, 0.75, 0, 0 } },

        // T-01 = 荧光灯(T) - 紧凑形(t) - 01
        { CieMfLampType.CompactFluorescent, new[] { 1.00, 0.98, 0.97, 0.94, 0.91, 0.89, 0.87, 0.85, 0, 0, 0, 0 } },

        // L-02 = 卤化物灯(L) - 金属涂层(m) - 02
        { CieMfLampType.T29, new[] { 1.00, 0.99, 0.97, 0.93, 0.85, 0.82, 0.80, 0.79, 0.78, 0.77, 0.76, 0 } },

        // L-05 = 卤化物灯(L) - 陶瓷金属卤化物(m) - 05
        { CieMfLampType.T30, new[] { 1.00, 0.98, 0.95, 0.90, 0.87, 0.83, 0.79, 0.65, 0.63, 0.58, 0.50, 0 } },

        // 无此项=== L-05_1 = 卤化物灯(L) - 陶瓷金属卤化物(m) - 05 = 1
        { CieMfLampType.MetalHalideB, new[] { 1.00, 0.95, 0.87, 0.75, 0.72, 0.68, 0.64, 0.60, 0.56, 0, 0, 0 } },

        // S-02 = 低压钠灯(S) - 单端 - 02
        { CieMfLampType.S12, new[] { 1.00, 1.00, 0.98, 0.98, 0.98, 0.97, 0.97, 0.97, 0.97, 0.96, 0.94, 0.90 } },

        // L-04 = 高压钠灯(S) - 高压钠灯 - 04
        { CieMfLampType.S16, new[] { 1.00, 0.98, 0.95, 0.94, 0.93, 0.89, 0.85, 0.79, 0.73, 0.67, 0.61, 0.55 } },

        { CieMfLampType.S26, new[] { 1.00, 1.00, 1.00, 1.00, 1.00, 1.00, 1.00, 1.00, 1.00, 1.00, 1.00, 1.00 } },
    };

    /// <summary>
    /// Survival fraction per lamp type on the same hour grid, where the first 0 ends the row. Every
    /// key here also appears in LlmfTable, which GetLlmf relies on because it checks LlmfTable but
    /// indexes this table.
    /// </summary>
    private static readonly Dictionary<CieMfLampType, double[]> LsfTable = new()
    {
        // T-05 = 特殊用途光源(T) - 温度(t) - 05
        { CieMfLampType.T12, new[] { 1.00, 0.98, 0.50, 0, 0, 0, 0, 0, 0, 0, 0, 0 } },

        // T-04_1 = 白炽灯(T) - 白炽灯(T) - 04 - 1
        { CieMfLampType.T, new[] { 1.00, 1.00, 0.78, 0.50, 0, 0, 0, 0, 0, 0, 0, 0 } },

        // T-03 = 荧光灯(T) - 管式白炽灯(t) - 03
        { CieMfLampType.T26, new[] { 1.00, 1.00, 1.00, 1.00, 1.00, 0.99, 0.98, 0.98, 0.97, 0.94, 0.50, 0 } },

        // T-02 = 荧光灯(T) - 直管形(t) - 02
        { CieMfLampType.T38, new[] { 1.00, 1.00, 1.00, 1.00, 1.00, 0.99, 0.98, 0.98, 0.92, 0.50, 0, 0 } },

        // 无此项=== T-02_1 = 荧光灯(T) - 管形(t) - 02 = 1
        { CieMfLampType.FluorescentTubeTypeOne, new[] { 1.00, 1.00, 1.00, 1.00, 1.00, 0.99, 0.98, 0.98, 0.92, 0.50, 0, 0 } },

        // T-01 = 荧光灯(T) - 紧凑形(t) - 01
        { CieMfLampType.CompactFluorescent, new[] { 1.00, 0.99, 0.99, 0.98, 0.97, 0.94, 0.86, 0.50, 0, 0, 0, 0 } },

        // L-02 = 卤化物灯(L) - 金属涂层(m) - 02
        { CieMfLampType.T29, new[] { 1.00, 1.00, 0.99, 0.98, 0.97, 0.94, 0.9, 0.86, 0.79, 0.69, 0.50, 0 } },

        // L-05 = 卤化物灯(L) - 陶瓷金属卤化物(m) - 05
        { CieMfLampType.T30, new[] { 1.00, 0.99, 0.99, 0.98, 0.97, 0.92, 0.86, 0.80, 0.73, 0.66, 0.50, 0 } },

        // 无此项=== L-05_1 = 卤化物灯(L) - 陶瓷金属卤化物(m) - 05 = 1
        { CieMfLampType.MetalHalideB, new[] { 1.00, 0.99, 0.99, 0.98, 0.98, 0.98, 0.95, 0.80, 0.50, 0, 0, 0 } },

        // S-02 = 低压钠灯(S) - 单端 - 02
        { CieMfLampType.S12, new[] { 1.00, 1.00, 1.00, 1.00, 0.99, 0.99, 0.99, 0.99, 0.97, 0.95, 0.92, 0.5 } },

        // L-04 = 高压钠灯(S) - 高压钠灯 - 04
        { CieMfLampType.S16, new[] { 1.00, 1.00, 1.00, 1.00, 0.98, 0.96, 0.93, 0.90, 0.87, 0, 0, 0 } },

        // S-03 = 低压钠灯(S) - 双端 - 03
        { CieMfLampType.S26, new[] { 1.00, 1.00, 1.00, 1.00, 1.00, 1.00, 1.00, 1.00, 1.00, 1.00, 1.00, 1.00 } },
    };

    /// <summary>
    /// Luminaire maintenance per luminaire type: each row pairs an interval (0 to 3 in steps of
    /// 0.5) with four factors, one per environment condition, and the interval-0 row is all 1.0.
    /// </summary>
    private static readonly Dictionary<CieMfLuminaireType, List<LmfTableRow>> LmfTable = new()
    {
        {
            CieMfLuminaireType.OpenWithoutLensOrSealedWhiteLightBelow6500K, new List<LmfTableRow>
            {
                new(0, new[] { 1.0, 1.0, 1.0, 1.0 }),
                new(0.5, new[] { 0.98, 0.95, 0.92, 0.88 }),
                new(1, new[] { 0.96, 0.93, 0.89, 0.83 }),
                new(1.5, new[] { 0.95, 0.91, 0.87, 0.80 }),
                new(2, new[] { 0.94, 0.89, 0.84, 0.78 }),
                new(2.5, new[] { 0.93, 0.87, 0.82, 0.75 }),
                new(3, new[] { 0.92, 0.85, 0.79, 0.73 }),
            }
        },
        {
            CieMfLuminaireType.OpenWithoutLensWhiteLightAbove6500K, new List<LmfTableRow>
            {
                new(0, new[] { 1.0, 1.0, 1.0, 1.0 }),
                new(0.5, new[] { 0.96, 0.95, 0.91, 0.88 }),
                new(1, new[] { 0.95, 0.90, 0.86, 0.83 }),
                new(1.5, new[] { 0.94, 0.87, 0.83, 0.79 }),
                new(2, new[] { 0.92, 0.84, 0.80, 0.75 }),
                new(2.5, new[] { 0.91, 0.82, 0.76, 0.71 }),
                new(3, new[] { 0.89, 0.79, 0.74, 0.68 }),
            }
        },
        {
            CieMfLuminaireType.OpenWithoutLensColouredLight, new List<LmfTableRow>
            {
                new(0, new[] { 1.0, 1.0, 1.0, 1.0 }),
                new(0.5, new[] { 0.95, 0.93, 0.89, 0.85 }),
                new(1, new[] { 0.94, 0.89, 0.81, 0.75 }),
                new(1.5, new[] { 0.93, 0.84, 0.74, 0.66 }),
                new(2, new[] { 0.91, 0.80, 0.69, 0.59 }),
                new(2.5, new[] { 0.89, 0.77, 0.64, 0.54 }),
                new(3, new[] { 0.87, 0.74, 0.61, 0.52 }),
            }
        },
        {
            CieMfLuminaireType.ClosedLightBelow6500K, new List<LmfTableRow>
            {
                new(0, new[] { 1.0, 1.0, 1.0, 1.0 }),
                new(0.5, new[] { 0.94, 0.92, 0.87, 0.83 }),
                new(1, new[] { 0.94, 0.88, 0.82, 0.77 }),
                new(1.5, new[] { 0.93, 0.85, 0.79, 0.73 }),
                new(2, new[] { 0.91, 0.83, 0.77, 0.71 }),
                new(2.5, new[] { 0.90, 0.81, 0.75, 0.68 }),
                new(3, new[] { 0.89, 0.79, 0.73, 0.65 }),
            }
        },
        {
            CieMfLuminaireType.ClosedLightAbove6500K, new List<LmfTableRow>
            {
                new(0, new[] { 1.0, 1.0, 1.0, 1.0 }),
                new(0.5, new[] { 0.96, 0.96, 0.93, 0.91 }),
                new(1, new[] { 0.94, 0.94, 0.90, 0.86 }),
                new(1.5, new[] { 0.93, 0.92, 0.88, 0.83 }),
                new(2, new[] { 0.92, 0.91, 0.86, 0.81 }),
                new(2.5, new[] { 0.92, 0.90, 0.85, 0.80 }),
                new(3, new[] { 0.92, 0.90, 0.84, 0.79 }),
            }
        },
        {
            CieMfLuminaireType.ClosedLightColoured, new List<LmfTableRow>
            {
                new(0, new[] { 1.0, 1.0, 1.0, 1.0 }),
                new(0.5, new[] { 0.94, 0.92, 0.89, 0.85 }),
                new(1, new[] { 0.93, 0.86, 0.81, 0.74 }),
                new(1.5, new[] { 0.93, 0.81, 0.73, 0.65 }),
                new(2, new[] { 0.88, 0.77, 0.66, 0.57 }),
                new(2.5, new[] { 0.86, 0.73, 0.60, 0.51 }),
                new(3, new[] { 0.85, 0.70, 0.55, 0.45 }),
            }
        },
        {
            CieMfLuminaireType.ExhaustFanType1, new List<LmfTableRow>
            {
                new(0, new[] { 1.0, 1.0, 1.0, 1.0 }),
                new(0.5, new[] { 1.0, 1.0, 0.99, 0.98 }),
                new(1, new[] { 1.0, 0.99, 0.96, 0.93 }),
                new(1.5, new[] { 0.99, 0.97, 0.94, 0.89 }),
                new(2, new[] { 0.99, 0.96, 0.92, 0.87 }),
                new(2.5, new[] { 0.98, 0.95, 0.91, 0.86 }),
                new(3, new[] { 0.98, 0.95, 0.90, 0.85 }),
            }
        },
    };

    public double GetLmf(CieMfLuminaireType lumType, CieMfEnvironmentConditions environment, DoublePositive interval)
    {
        // The environment enum's integer value picks the column, so only values 0 to 3 fit the
        // four-value arrays. A luminaire type missing from LmfTable throws KeyNotFoundException.
        return LmfTable[lumType].GetLmf(interval, (int)environment);
    }

    public double GetUserDefinedLmf(double[] intervals, Dictionary<CieMfEnvironmentConditions, double[]> mfValues, CieMfEnvironmentConditions conditions, DoublePositive mfInterval)
    {
        // Same kind of lookup on caller-supplied data: intervals gives the x positions and
        // mfValues[conditions] the matching factors, with the full intervals length as the point
        // count. A condition absent from the dictionary throws KeyNotFoundException.
        return ValueTable.GetValueFromParams(intervals, mfValues[conditions], intervals.Length, (double)mfInterval);
    }

    public double GetLlmf(CieMfLampType lampType, IntPositive burningTime, bool immediateLampReplacement)
    {
        // Lamp types without a row are treated as having no lumen depreciation, so the neutral
        // factor 1 comes back.
        if (!LlmfTable.ContainsKey(lampType))
        {
            return 1;
        }

        // For T38 the LSF row first reaches 0 at index 10, so stopIndex is 10.
        var stopIndex = GetStopIndex(LsfTable[lampType]);
        // burningTime is converted to int and looked up against the shared hour grid.
        return GetUserDefinedLlmf(EnvironmentConditions, LlmfTable[lampType], stopIndex, (int)burningTime, immediateLampReplacement);
    }

    public double GetLsf(CieMfLampType lampType, IntPositive burningTime, CieMfEnvironmentConditions environment, bool immediateLampReplacement)
    {
        // As in GetLlmf, an unknown lamp type yields the neutral factor 1.
        if (!LsfTable.ContainsKey(lampType))
        {
            return 1;
        }

        var stopIndex = GetStopIndex(LsfTable[lampType]);
        return GetUserDefinedLsf(EnvironmentConditions, LsfTable[lampType], stopIndex, (int)burningTime, immediateLampReplacement);
    }

    /// <summary>
    /// Reports the last burning hour for which the lamp's LSF row still has data.
    /// </summary>
    public int GetLampSurvivalTime(CieMfLampType lampType)
    {
        if (!LsfTable.ContainsKey(lampType))
        {
            // Default of 1000 hours when the lamp type has no survival row.
            return 1000;
        }

        var stopIndex = GetStopIndex(LsfTable[lampType]);
        // The hour just before the first zero: T12 (1.00, 0.98, 0.50, then zeros) gives stopIndex
        // 3 and so EnvironmentConditions[2] = 1000, while S26 has no zero and gives
        // EnvironmentConditions[11] = 30000.
        return LsfTable[lampType].Length != 0 ? EnvironmentConditions[stopIndex - 1] : 1000;
    }

    public double GetRmf(double roomHeight, double workPlaneHeight, double mountingHeight, double reflectionCeiling, double reflectionWalls,
        double maintenanceInterval, CieMfEnvironmentConditions envConditions, ILightDistribution ld)
    {
        // With both reflectances zero, scaling them later would change nothing and the ratio would
        // be 1 anyway, so the room is not built.
        if (reflectionCeiling.IsZero() && reflectionWalls.IsZero())
        {
            return 1;
        }

        // The luminaire cannot sit above the ceiling.
        if (mountingHeight > roomHeight)
        {
            mountingHeight = roomHeight;
        }

        // A luminaire closer than 0.1 above the work plane is moved halfway up: a work plane of
        // 0.85 in a 3 m room moves 0.9 to 1.925.
        if (mountingHeight < workPlaneHeight + 0.1)
        {
            mountingHeight = (workPlaneHeight + roomHeight) / 2;
        }

        var roomIndex = CIE.Utilization.Room.DefaultRoomIndex;
        // Height of the luminaire above the work plane, the h in the room index k = L*W /
        // (h*(L+W)).
        var rcHeight = mountingHeight - workPlaneHeight;
        // Length is chosen so that L - h*k is exactly 4.
        var roomLength = (rcHeight * roomIndex) + 4;
        // Solving k = L*W / (h*(L+W)) for W gives W = k*h*L / (L - k*h), whose denominator is
        // always 4 here. For example, h = 2 and k = 1.5 give L = 7 and W = 5.25, and 36.75 / (2 *
        // 12.25) gives back 1.5.
        var roomWidth = roomLength * rcHeight * roomIndex / (roomLength - (rcHeight * roomIndex));

        // A 0.1 m square, zero-height luminaire footprint. Floor reflectance is fixed at 0.2 and
        // both room and field start at the origin.
        const double lumLength = 0.1;
        var fieldOrigin = new Point3D(0, 0, 0);
        var roomParams = new RoomParams
        {
            Length = roomLength,
            Width = roomWidth,
            Height = roomHeight,

            WorkplaneHeight = workPlaneHeight,
            RhoCeiling = reflectionCeiling,
            RhoWalls = reflectionWalls,
            RhoFloor = 0.2,

            Origin = fieldOrigin
        };

        var fieldArrangement = new FieldArrangementParams()
        {
            Length = roomLength,
            Width = roomWidth,
            LumLength = lumLength,
            LumWidth = lumLength,
            LumHeight = 0,

            FieldRotationInDegree = 0,
            LumRotationInDegree = 0,
            Suspension = 0,
            Origin = fieldOrigin
        };

        // Room and field creation each return a wrapped result. The calculation runs inside Map,
        // and .Value unwraps the final ratio.
        return CIE.Utilization.Room.Create(roomParams).Map(resRoom =>
            FieldArrangement.Create(fieldArrangement).Map(resArrangement =>
            {
                var ul = new UtilizationLeo(1, 1000, mountingHeight, ld);

                // The field holds a single luminaire built from the caller's light distribution at
                // the adjusted mounting height.
                var ac = new ArrangementCalculator(resRoom, resArrangement, [ul]);

                ac.RunForSuggestion(500);

                // This baseline must be read before SetReflectionValues, because that call changes
                // resRoom, the same object the calculator was built with.
                var results = ac.GetResults();

                // Ceiling and wall reflectances are scaled by factors chosen by environment and
                // maintenance interval. The workplane reflectance is passed back unchanged.
                var newCeiling = resRoom.ReflectionCeiling * RoomConstantsTable.GetReflectionForCeiling(envConditions, maintenanceInterval);
                var newWalls = resRoom.ReflectionWalls * RoomConstantsTable.GetReflectionForWalls(envConditions, maintenanceInterval);
                resRoom.SetReflectionValues(newCeiling, newWalls, resRoom.ReflectionWorkplane);

                // A second read on the same calculator, now with the depreciated reflectances.
                var resultsSim = ac.GetResults();

                // The maintained result divided by the initial one: 400 against 500 gives an RSMF
                // of 0.8.
                return resultsSim.NewValue / results.NewValue;
            }).Value
        ).Value;
    }

    private int GetStopIndex(double[] values)
    {
        // Exact comparison with 0 is what the tables rely on, since their end markers are written
        // as literal zeros.
        var result = Array.FindIndex(values, e => e.Equals(0));
        if (result == -1)
        {
            // A row with no zero uses all its points, so S26 gives 12.
            result = values.Length;
        }

        return result;
    }
}
