/*
 * Lays out ceiling sensors in an evenly spaced grid over a room. The count on each axis comes from
 * dividing the room size by the sensor's detection area. If any sensor footprint intersects a
 * luminaire, one more column along the length is added and the grid is rebuilt from an offset
 * start derived from the overlap. The results are written into the passed arrangement object,
 * which is then returned.
 */
using Landeno.PhotometrySuite.Analytics.Public;
using Landeno.PhotometrySuite.Analytics.Public.Sensors;
using Landeno.PhotometrySuite.Core.Calculation;
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Analytics.CIE.Utilization.Sensors;

internal static class SensorArrangementCalculator
{
    #region Sensor Arrangement

    public static ISensorFieldArrangement SuggestSensorCountAndCalculateSensorField(
        IRoom room,
        IFieldArrangement fieldArrangement,
        ISensorFieldArrangement sensorFieldArrangement)
    {
        var countX = (int)Math.Ceiling(room.Width / sensorFieldArrangement.SensorData.MotionDetection.DetectionAreaWidth);
        var countY = (int)Math.Ceiling(room.Length / sensorFieldArrangement.SensorData.MotionDetection.DetectionAreaLength);

        // The counts are passed crossed: countY, taken from the length, becomes xCount, which is
        // spaced along room.Length; for a 6 by 10 room with a 4 by 4 area, xCount is 3 and yCount
        // is 2.
        return CalculateSensorField(room, fieldArrangement, sensorFieldArrangement, countY, countX);
    }

    public static ISensorFieldArrangement CalculateSensorField(
        IRoom room,
        IFieldArrangement fieldArrangement,
        ISensorFieldArrangement sensorFieldArrangement,
        int xCount,
        int yCount)
    {
        // Dividing by count + 1 leaves equal margins at both walls; a length of 10 with xCount 3
        // gives a step of 2.5 and sensors at 2.5, 5 and 7.5.
        var xStep = room.Length / (xCount + 1);
        var yStep = room.Width / (yCount + 1);

        var sensorPositions = GetSensorPositions(
            xCount,
            yCount,
            xStep,
            yStep,
            xStep,
            sensorFieldArrangement.SensorData.MotionDetection.CeilingHeight,
            sensorFieldArrangement.SensorData.InstallationDimensions.Length,
            sensorFieldArrangement.SensorData.InstallationDimensions.Width,
            sensorFieldArrangement.SensorData.InstallationDimensions.Height);

        if (TryDetectCollision(
                fieldArrangement.LuminairePositions,
                sensorPositions,
                room.Origin,
                sensorFieldArrangement.SensorData.MotionDetection.DetectionAreaWidth,
                out var overlap))
        {
            // The step is kept and only the start moves; with step 2.5, overlap 0.4 and xCount now
            // 4, x runs 0.4, 2.9, 5.4, 7.9 and stops before 10.4.
            xCount++;
            sensorPositions = GetSensorPositions(
                xCount,
                yCount,
                xStep,
                yStep,
                overlap,
                sensorFieldArrangement.SensorData.MotionDetection.CeilingHeight,
                sensorFieldArrangement.SensorData.InstallationDimensions.Length,
                sensorFieldArrangement.SensorData.InstallationDimensions.Width,
                sensorFieldArrangement.SensorData.InstallationDimensions.Height);
        }

        sensorFieldArrangement.SensorPositions = sensorPositions.ToArray();
        sensorFieldArrangement.SensorCountInWidth = yCount;
        sensorFieldArrangement.SensorCountInLength = xCount;
        // Taken from the set rather than from xCount * yCount, so it reflects the positions
        // actually generated.
        sensorFieldArrangement.SensorCount = sensorPositions.Count;

        return sensorFieldArrangement;
    }

    #endregion

    #region Calculation helper methods

    /// <summary>
    /// Positions start one step in on y and at xStartingPoint on x, and both bounds are inclusive
    /// at step * count; ids run consecutively from 1.
    /// </summary>
    internal static HashSet<ProductPosition> GetSensorPositions(
        int xCount, int yCount, double xStep, double yStep, double xStartingPoint, double ceilingHeight, double sensorLength, double sensorWidth, double sensorHeight)
    {
        var sensorPositions = new HashSet<ProductPosition>();

        // A zero-length room or a zero count gives a step or bound that produces an empty set
        // rather than an endless loop.
        if (xStep <= 0 || yStep <= 0 || xStartingPoint < 0)
        {
            return sensorPositions;
        }

        var id = 0;
        for (var y = yStep; y <= yStep * yCount; y += yStep)
        {
            for (var x = xStartingPoint; x <= xStep * xCount; x += xStep)
            {
                sensorPositions.Add(new ProductPosition(new Point3D(x, y, ceilingHeight), ++id, sensorLength, sensorWidth, sensorHeight));
            }
        }

        return sensorPositions;
    }

    /// <summary>
    /// Returns true for the first luminaire whose collision cannot be absorbed, with overlap set to
    /// the gap between its MaxX and the smallest MinX of the intersecting sensors; when it returns
    /// false, overlap is 0.
    /// </summary>
    internal static bool TryDetectCollision(
        List<ProductPosition> luminairePositions,
        HashSet<ProductPosition> sensorPositions,
        Point3D roomOrigin,
        double detectionAreaWidth,
        out double overlap)
    {
        overlap = 0;
        foreach (var luminairePosition in luminairePositions)
        {
            var overlappingSensors = sensorPositions.Where(x => x.Intersects(luminairePosition)).ToArray();

            if (overlappingSensors.Length != 0)
            {
                overlap = Math.Abs(
                    luminairePosition.MaxX - Math.Abs(overlappingSensors.Min(x => x.MinX)));
                // This is never null here, because at least one sensor intersected the luminaire.
                var lastSensor = GetNearestToOrigin(sensorPositions, roomOrigin);
                // With detection width 4, overlap 0.6 and nearest sensor X 2.5, the check is 2 >=
                // 3.1, which fails, so a collision is reported.
                if (detectionAreaWidth / 2 >= lastSensor.Position.X + overlap)
                {
                    overlap = 0;
                    continue;
                }

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Ranks by squared distance, which orders the same as the true distance; an empty input gives
    /// null.
    /// </summary>
    internal static ProductPosition? GetNearestToOrigin(IEnumerable<ProductPosition> positions, Point3D roomOrigin)
    {
        return positions
            .OrderBy(pos =>
                Math.Pow(pos.Position.X - roomOrigin.X, 2) +
                Math.Pow(pos.Position.Y - roomOrigin.Y, 2) +
                Math.Pow(pos.Position.Z - roomOrigin.Z, 2))
            .FirstOrDefault();
    }

    #endregion
}
