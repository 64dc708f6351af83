/*
 * Places luminaires evenly along a circular arc of the given radius around the origin, from the
 * start angle toward the target angle. Afterwards the whole set is rotated about the vertical line
 * through the origin by the arrangement rotation. The count is clamped by the base class before
 * layout, and each call rebuilds the position list from scratch.
 */
using System;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Calculation;

namespace Landeno.PhotometrySuite.Analytics.CIE.Utilization
{
    internal class CirleArrangement : Arrangement
    {
        public CirleArrangement(Point3D origin, double luminaireLength, double luminaireWidth, double luminaireHeight, double suspension, double radius,
            double startAngleInDegree, double targetAngleInDegree, double arrangementRotationInDegree)
            : base(origin, luminaireLength, luminaireWidth, luminaireHeight, suspension, 50000)
        {
            if (radius <= 0)
                throw new ArgumentOutOfRangeException(nameof(radius));

            Radius = radius;
            StartAngleInDegree = startAngleInDegree;
            TargetAngleInDegree = targetAngleInDegree;
            ArrangementRotationInDegree = arrangementRotationInDegree;
        }


        public double Radius { get; }

        public double StartAngleInDegree { get; }

        public double TargetAngleInDegree { get; }

        public double ArrangementRotationInDegree { get; }

        /// <summary>
        /// Sets the LuminaireCount that ArrangementCalculator.RunForArrangement passes back into
        /// CalculatePositions; zero or negative values throw.
        /// </summary>
        public void SetArrangementParameters(int countOfLuminaires)
        {
            if (countOfLuminaires <= 0)
                throw new ArgumentOutOfRangeException(nameof(countOfLuminaires));

            LuminaireCount = countOfLuminaires;
        }

        public override int CalculatePositions(int countOfLuminaires, bool isArrangementGiven = true)
        {
            countOfLuminaires = base.CalculatePositions(countOfLuminaires, isArrangementGiven);

            // The span is divided by the count, so 0→360 with 4 gives 0, 90, 180 and 270 without a
            // duplicate at 360. A partial 0→90 arc with 3 gives 0, 30 and 60, so the last
            // luminaire does not reach the target angle.
            var sectorAngleInRad = (TargetAngleInDegree - StartAngleInDegree).ToRadian() / countOfLuminaires;
            var angleInRad = StartAngleInDegree.ToRadian();
            // Clearing the list makes repeated calls replace the positions instead of appending to
            // them.
            LuminairePositions.Clear();

            for (int i = 0; i < countOfLuminaires; i++)
            {
                var currentAngleInRad = angleInRad + i * sectorAngleInRad;
                double x = Math.Cos(currentAngleInRad) * Radius;
                double y = Math.Sin(currentAngleInRad) * Radius;

                // Z comes from the origin, which holds the suspension value.
                var tmpRes = Origin + new Vector3D(x, y, 0);
                // Indices are 1-based.
                LuminairePositions.Add(new ProductPosition(tmpRes, i + 1, LuminaireLength, LuminaireWidth, LuminaireHeight));
            }

            // Rotation happens after layout, so a rotation of 0 leaves the arc positions
            // unchanged.
            RotateLuminaires(new Vector3D(Origin));
            return LuminairePositions.Count;
        }

        protected override void RotateLuminaires(Vector3D rotationPoint)
        {
            double angle = ArrangementRotationInDegree.ToRadian();

            var rotationMatrix = new Matrix4X4();
            // Builds a rotation about the Z axis through the given point, so positions turn around
            // the circle's centre and keep their height.
            rotationMatrix.RotateArbitrary(rotationPoint, Vector3D.ZAxis, angle);

            for (int i = 0; i < LuminairePositions.Count; i++)
            {
                var vector = new Vector3D(LuminairePositions[i].Position);
                var rotatedPositionVector = rotationMatrix * vector;
                LuminairePositions[i] = new ProductPosition(new Point3D(rotatedPositionVector), LuminairePositions[i].Index, LuminaireLength, LuminaireWidth, LuminaireHeight);
            }
        }
    }
}
