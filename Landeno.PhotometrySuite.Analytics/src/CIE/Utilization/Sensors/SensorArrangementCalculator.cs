/*
 * Lays out an evenly spaced grid of ceiling-height sensors over a room. The suggesting entry point
 * derives sensor counts from the room size and the detection area, then hands off to the field
 * calculation. That step places the grid and checks each sensor box against the luminaire boxes.
 * If an overlap cannot be tolerated, it adds one sensor along the length and rebuilds the grid
 * from a shifted start. The results are written back onto the arrangement object that was passed
 * in, which is then returned.
 */
using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Analytics.Abstractions.Sensors;
using Landeno.PhotometrySuite.Core.Calculation;
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Analytics.CIE.Utilization.Sensors;

internal static class SensorArrangementCalculator
{
    public static ISensorFieldArrangement SuggestSensorCountAndCalculateSensorField(IRoom room, IFieldArrangement fieldArrangement, ISensorFieldArrangement sensorFieldArrangement)
    {
        // Rounds up so the detection areas cover the room. For example, a width of 7.2 with a
        // detection width of 3 gives Ceiling(2.4) = 3.
        int xSensorCount = (int)Math.Ceiling(room.Width / sensorFieldArrangement.SensorData.MotionDetection.DetectionAreaWidth);
        int ySensorCount = (int)Math.Ceiling(room.Length / sensorFieldArrangement.SensorData.MotionDetection.DetectionAreaLength);
        // The counts are passed crosswise because CalculateSensorField pairs xCount with room
        // length and yCount with room width.
        return CalculateSensorField(room, fieldArrangement, sensorFieldArrangement, ySensorCount, xSensorCount);
    }

    public static ISensorFieldArrangement CalculateSensorField(IRoom room, IFieldArrangement fieldArrangement, ISensorFieldArrangement sensorFieldArrangement, int xCount, int yCount)
    {
        // Each dimension is split into count + 1 equal gaps, so sensors sit inside the room and
        // not on the walls. For example, a length of 6 with 2 sensors gives a step of 2 and
        // positions at 2 and 4.
        var xStep = room.Length / (xCount + 1);
        var yStep = room.Width / (yCount + 1);
        var xFirstPointOfSensor = xStep;

        var positions = GetSensorPositions(xCount, yCount, xStep, yStep, xFirstPointOfSensor, sensorFieldArrangement.SensorData.MotionDetection.CeilingHeight,
            sensorFieldArrangement.SensorData.InstallationDimensions.Length, sensorFieldArrangement.SensorData.InstallationDimensions.Width, sensorFieldArrangement.SensorData.InstallationDimensions.Height);

        // On a collision, the step sizes stay as they were. The grid restarts at the overlap
        // distance with one more sensor along the length.
        if (TryDetectCollision(fieldArrangement.LuminairePositions, positions, room.Origin, sensorFieldArrangement.SensorData.MotionDetection.DetectionAreaWidth, out var overlap))
        {
            xCount = xCount + 1;
            positions = GetSensorPositions(xCount, yCount, xStep, yStep, overlap, sensorFieldArrangement.SensorData.MotionDetection.CeilingHeight,
                sensorFieldArrangement.SensorData.InstallationDimensions.Length, sensorFieldArrangement.SensorData.InstallationDimensions.Width, sensorFieldArrangement.SensorData.InstallationDimensions.Height);
        }

        // SensorCount is taken from the set actually generated, which can be fewer than xCount
        // times yCount when a shifted start leaves less room.
        sensorFieldArrangement.SensorPositions = positions.ToArray();
        sensorFieldArrangement.SensorCountInWidth = yCount;
        sensorFieldArrangement.SensorCountInLength = xCount;
        sensorFieldArrangement.SensorCount = positions.Count;

        return sensorFieldArrangement;
    }

    /// <summary>
    /// The outer loop variable named x walks the width and becomes the point's Y. The inner
    /// variable y walks the length and becomes X. Indices start at 1.
    /// </summary>
    internal static HashSet<ProductPosition> GetSensorPositions(int xCount,
                                                               int yCount,
                                                               double xStep,
                                                               double yStep,
                                                               double xStartingPoint,
                                                               double ceilingHeight,
                                                               double sensorLength,
                                                               double sensorWidth,
                                                               double sensorHeight)
    {
        var positions = new HashSet<ProductPosition>();
        // Non-positive steps or a negative start would loop forever or go out of range, so an
        // empty set is returned.
        if (xStep <= 0 || yStep <= 0 || xStartingPoint < 0)
        {
            return positions;
        }

        var index = 0;
        // Starting at yStep with an inclusive bound of yCount * yStep gives yCount rows.
        for (var x = yStep; x <= yCount * yStep; x += yStep)
        {
            // A start beyond one step fits fewer points. For example, xStep 2, xCount 3 and a
            // start of 2.5 give only 2.5 and 4.5.
            for (var y = xStartingPoint; y <= xCount * xStep; y += xStep)
            {
                positions.Add(new ProductPosition(new Point3D(y, x, ceilingHeight), ++index, sensorLength, sensorWidth, sensorHeight));
            }
        }

        return positions;
    }

    /// <summary>
    /// Returns true for the first luminaire whose overlap cannot be absorbed. Otherwise it returns
    /// false with overlap set to 0.
    /// </summary>
    internal static bool TryDetectCollision(List<ProductPosition> luminairePositions, HashSet<ProductPosition> sensorPositions,
        Point3D roomOrigin, double detectionAreaWidth, out double overlap)
    {
        overlap = 0;
        foreach (var luminairePosition in luminairePositions)
        {
            var intersections = sensorPositions.Where(x => x.Intersects(luminairePosition)).ToArray();
            if (intersections.Length == 0) continue;
            // For example, a luminaire MaxX of 2.4 and a smallest intersecting sensor MinX of 2.1
            // give an overlap of 0.3.
            overlap = Math.Abs(luminairePosition.MaxX - Math.Abs(intersections.Min(x => x.MinX)));

            // Only reached when there is an intersection, so the sensor set is not empty here.
            var nearestSensor = GetNearestToOrigin(sensorPositions, roomOrigin);
            // If the nearest sensor's X plus the overlap stays within half the detection width,
            // the collision is tolerated and the next luminaire is checked.
            if (detectionAreaWidth / 2 >= nearestSensor.Position.X + overlap)
            {
                overlap = 0;
                continue;
            }

            return true;
        }
        return false;
    }

    /// <summary>
    /// Orders by squared distance, which ranks the same as true distance without a square root. On
    /// an empty input, FirstOrDefault returns the default value.
    /// </summary>
    internal static ProductPosition GetNearestToOrigin(IEnumerable<ProductPosition> positions, Point3D roomOrigin)
    {
        return positions.OrderBy(pos =>
            Math.Pow(pos.Position.X - roomOrigin.X, 2) +
            Math.Pow(pos.Position.Y - roomOrigin.Y, 2) +
            Math.Pow(pos.Position.Z - roomOrigin.Z, 2)
        ).FirstOrDefault();
    }
}
