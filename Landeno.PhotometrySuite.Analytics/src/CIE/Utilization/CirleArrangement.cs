/*
 * Places luminaires evenly on a circular arc around the arrangement origin, then turns the whole
 * set about the origin around the Z axis. CalculatePositions clamps the count through the base
 * class and fills LuminairePositions with 1-based indices. It then calls RotateLuminaires and
 * returns the number of positions.
 */
using System;
using Landeno.PhotometrySuite.Core.Calculation;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Analytics.CIE.Utilization
{
    internal class CirleArrangement : Arrangement
    {
        public CirleArrangement(Point3D origin, double luminaireLength, double luminaireWidth,
            double luminaireHeight, double suspension, double radius, double startAngleInDegree, double targetAngleInDegree,
            double arrangementRotationInDegree)
            : base(origin, luminaireLength, luminaireWidth, luminaireHeight, suspension)
        {
            if (radius <= 0.0)
            {
                throw new ArgumentOutOfRangeException("radius");
            }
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
        /// Only stores the count for a later CalculatePositions call; it creates no positions and
        /// is not capped by MaxLuminaireCount.
        /// </summary>
        public void SetArrangementParameters(int countOfLuminaires)
        {
            if (countOfLuminaires <= 0)
            {
                throw new ArgumentOutOfRangeException("countOfLuminaires");
            }
            LuminaireCount = countOfLuminaires;
        }

        public override int CalculatePositions(int countOfLuminaires, bool isArrangementGiven = true)
        {
            countOfLuminaires = base.CalculatePositions(countOfLuminaires, isArrangementGiven);
            // The step divides the span by the count, not count - 1, so no luminaire is placed at
            // the target angle itself. Example: 0 to 360 degrees with 4 luminaires gives 90 degree
            // steps at 0, 90, 180 and 270. With radius 2, they sit at (2,0), (0,2), (-2,0) and
            // (0,-2) from Origin.
            var dAlpha =
                (TargetAngleInDegree - StartAngleInDegree).ToRadian() / countOfLuminaires;

            var startAngleInRadian = StartAngleInDegree.ToRadian();
            LuminairePositions.Clear();
            for (int i = 0; i < countOfLuminaires; ++i)
            {
                var currAngle = startAngleInRadian + i * dAlpha;
                var cosPart = Math.Cos(currAngle) * Radius;
                var sinPart = Math.Sin(currAngle) * Radius;
                // The offset has no Z part, so every position keeps the origin's Z, which the base
                // constructor set to the suspension.
                var luminairePos = Origin + new Vector3D(cosPart, sinPart, 0);
                LuminairePositions.Add(new ProductPosition(luminairePos, i + 1, LuminaireLength, LuminaireWidth, LuminaireHeight));
            }
            RotateLuminaires(new Vector3D(Origin));
            return LuminairePositions.Count;
        }

        /// <summary>
        /// Builds one Matrix4X4 from the rotation point, the Z axis and the angle in radians. Each
        /// position is rebuilt from the transformed vector, with its Index and dimensions
        /// unchanged.
        /// </summary>
        protected override void RotateLuminaires(Vector3D rotationPoint)
        {
            var angleInRad = ArrangementRotationInDegree.ToRadian(); //rotationangle on view from arrangement to Z axis orientation
            var mod = new Matrix4X4();
            mod.RotateArbitrary(rotationPoint, Vector3D.ZAxis, angleInRad);
            for (int i = 0; i < LuminairePositions.Count; ++i)
            {
                var oldPos = new Vector3D(LuminairePositions[i].Position);
                var newPos = mod * oldPos;
                LuminairePositions[i] = new ProductPosition(new Point3D(newPos), LuminairePositions[i].Index, LuminaireLength, LuminaireWidth, LuminaireHeight);
            }
        }
    }
}
