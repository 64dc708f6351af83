using System;
using System.Collections.Generic;
using Math = System.Math;

namespace Landeno.PhotometrySuite.Charts.Basics;

/// <summary>
///     Defines parts on one axis of a chart
/// </summary>
public class Axis
{
    private double _maxLimit;
    private double _minLimit;
    private int _stepCount;

    /// <summary>
    ///     Constructor
    /// </summary>
    public Axis(double minLimit, double maxLimit, string description, int digits, ScaleMode mode = ScaleMode.Automatic)
    {
        // ScaleMode and StepCount must be set before the limits, because each setter calls
        // RecalculateScale, which reads them.
        Substeps = 1;
        Digits = digits;
        ScaleMode = mode;
        StepCount = 5;
        MinLimit = minLimit;
        MaxLimit = maxLimit;
        Description = description;
    }
    
    public Axis(double minLimit, double maxLimit, int stepCount, string description, int digits, ScaleMode mode = ScaleMode.Automatic)
    {
        Substeps = 1;
        Digits = digits;
        ScaleMode = mode;
        StepCount = stepCount;
        MinLimit = minLimit;
        MaxLimit = maxLimit;
        Description = description;
    }
    
    public Axis(double minLimit, double maxLimit, int stepCount, int substeps, string description, int digits, ScaleMode mode = ScaleMode.Automatic)
    {
        Digits = digits;
        ScaleMode = mode;
        StepCount = stepCount;
        Substeps = substeps;
        MinLimit = minLimit;
        MaxLimit = maxLimit;
        Description = description;
    }

    /// <summary>
    ///     The minimum limit of points on the axis
    /// </summary>
    public double MinLimit
    {
        get => _minLimit;
        private set
        {
            // Setting an equal value skips recalculation. Because the field starts at 0, a limit
            // of 0 never triggers recalculation through its own setter.
            if (_minLimit.Equals(value))
                return;
            _minLimit = value;
            RecalculateScale();
        }
    }

    /// <summary>
    ///     The maximum limit of points on the axis
    /// </summary>
    public double MaxLimit
    {
        get => _maxLimit;
        private set
        {
            if (_maxLimit.Equals(value))
                return;
            _maxLimit = value;
            RecalculateScale();
        }
    }

    /// <summary>
    ///     Count of steps on the axis
    /// </summary>
    public int StepCount
    {
        get => _stepCount;
        private set
        {
            if (_stepCount == value)
                return;
            _stepCount = value;
            RecalculateScale();
        }
    }

    /// <summary>
    ///     Count of minor steps
    /// </summary>
    public int Substeps { get; }

    
    /// <summary>
    ///     Digits used for display describing the value for each step
    /// </summary>
    public double Digits { get; }

    /// <summary>
    ///     Scale Mode
    /// </summary>
    public ScaleMode ScaleMode { get; }

    /// <summary>
    ///     The description that should be printed for the axis (including a possible unit)
    /// </summary>
    public string Description { get; }

    /// <summary>
    ///     Range of axis = abs(maxLimit - minLimit)
    /// </summary>
    public double Range { get; private set; }

    public override string ToString()
    {
        return $"{MinLimit} > {MaxLimit}), {Description}";
    }

    protected void RecalculateScale()
    {
        // Range is always updated. ScaleParts keeps its previous content in UserDefined mode or
        // when max < min.
        Range = Math.Abs(MaxLimit - MinLimit);
        if (ScaleMode == ScaleMode.UserDefined)
            return;
        if (_maxLimit < _minLimit)
            return;
        // StepCount + 1 evenly spaced values including both limits. For example, 0 to 10 with 5
        // steps gives 0, 2, 4, 6, 8, 10.
        var stepSize = (MaxLimit - MinLimit) / StepCount;
        ScaleParts.Clear();
        for (var i = 0; i < StepCount + 1; i++) ScaleParts.Add(MinLimit + i * stepSize);
    }

    /// <summary>
    ///     List of limit values
    /// </summary>
    public List<double> ScaleParts { get; } = new List<double>();
}
