/*
 * Holds one luminaire layout: the luminaire size, the suspension, the origin and the list of
 * positions that subclasses fill in CalculatePositions. The base CalculatePositions only clamps
 * the requested count and does not create positions. Callers move the origin into room
 * coordinates, calculate positions, and then apply one common height with SetLeoHeight.
 * GetLeoHeight derives that height from room height, suspension and luminaire height.
 */
using Landeno.PhotometrySuite.Analytics.Public;
using Landeno.PhotometrySuite.Core.MathFunctions;
using System;
using System.Collections.Generic;
using System.Linq;
using FluentResults;
using Landeno.PhotometrySuite.Core.Calculation;
using Landeno.PhotometrySuite.Core.Public;


namespace Landeno.PhotometrySuite.Analytics.CIE.Utilization
{
    internal class Arrangement : IArrangement
    {
        public List<ProductPosition> LuminairePositions { get; set; } = [];


        public Arrangement(Point3D origin, double luminaireLength, double luminaireWidth, double luminaireHeight,
            double suspension, int maxLuminaireCount = 50000)
        {
            if (luminaireLength <= 0)
                throw new ArgumentOutOfRangeException(nameof(luminaireLength));

            // The caller's Z is dropped, so the origin sits at the suspension value.
            Origin = new Point3D(origin.X, origin.Y, suspension);
            LuminaireWidth = luminaireWidth;
            LuminaireLength = luminaireLength;
            LuminaireHeight = luminaireHeight;


            // With a zero width, the area falls back to length squared; for example, length 1.2
            // and width 0 give 1.44, which keeps later area divisions non-zero.
            LuminaireArea = luminaireWidth * luminaireLength;
            if (LuminaireArea.IsZero())
                LuminaireArea = luminaireLength * luminaireLength;

            MaxLuminaireCount = maxLuminaireCount;
            Suspension = suspension;
        }


        public double LuminaireLength { get; }

        public double LuminaireWidth { get; }

        public double LuminaireHeight { get; }


        public double LuminaireArea { get; }

        public double Suspension { get; }

        public Point3D Origin { get; protected set; }

        public int LuminaireCount { get; protected set; }

        public int MaxLuminaireCount { get; }


        public void SetLeoHeight(double height)
        {
            for (int i = 0; i < LuminairePositions.Count; i++)
            {
                var lp = LuminairePositions[i];
                // Each entry is rebuilt from its old position and index with the new height, so
                // every luminaire ends up at the same height.
                var p = new Point3D(lp.Position, height);
                LuminairePositions[i] = new ProductPosition(p, lp.Index, LuminaireLength, LuminaireWidth, LuminaireHeight);
            }
        }

        public Result<double> GetLeoHeight(double roomHeight, IList<IPhotometryData> lds)
        {
            // Suspension equal to the room height also fails.
            if (Suspension >= roomHeight)
                return Result.Fail("Suspension should not be greater than room height.");

            double savedHeight = 0;
            foreach (var ld in lds)
            {
                // When the distribution's G angles run from below 90 to above 90, only half the
                // luminaire height is subtracted; room 3, suspension 0.5, height 0.2 gives 3 − 0.5
                // − 0.1 = 2.4. The maximum over all entries is kept, never below 0, and an empty
                // list yields 0.
                double cH = ld.GAngles.Last() > 90 && ld.GAngles.First() < 90 ? LuminaireHeight / 2.0 : LuminaireHeight;
                double h = roomHeight - Suspension - cH;
                if (h > savedHeight)
                    savedHeight = h;
            }

            return savedHeight;
        }


        public Result<double> GetLeoHeight(double roomHeight, IList<FluxCodeLeo> fcLeos)
        {
            if (Suspension >= roomHeight)
                return Result.Fail("Suspension should not be greater than room height.");

            double savedHeight = 0;
            foreach (var fcLeo in fcLeos)
            {
                // Same rule as the overload above, but the half-height case is chosen by Fc4 below
                // 1.0 and each entry uses its own height.
                double cH = fcLeo.FluxCode.Fc4 < 1.0 ? fcLeo.Height / 2.0 : fcLeo.Height;
                double h = roomHeight - Suspension - cH;
                if (h > savedHeight)
                    savedHeight = h;
            }

            return savedHeight;
        }

        /// <summary>
        /// Shifts by the negated room origin; a room origin of (2, 3, 0) moves the arrangement by
        /// (−2, −3, 0).
        /// </summary>
        public virtual void Move(Point3D roomOrigin) => Origin.Move(Point3D.Zero - roomOrigin);

        public virtual int CalculatePositions(int countOfLuminaires, bool isArrangementGiven)
        {
            // Clamps the count to 1 through MaxLuminaireCount; 0 becomes 1, and 60000 becomes
            // 50000 with the default limit.
            LuminaireCount = countOfLuminaires < 1 ? 1 : countOfLuminaires;
            if (LuminaireCount > MaxLuminaireCount)
                LuminaireCount = MaxLuminaireCount;
            return LuminaireCount;
        }

        public void MoveLuminairePositions(Vector3D transition)
        {
            // Translates every position by the same vector and keeps its index.
            for (int i = 0; i < LuminairePositions.Count; i++)
                LuminairePositions[i] = new ProductPosition(new Point3D(LuminairePositions[i].Position + transition), LuminairePositions[i].Index, LuminaireLength, LuminaireWidth, LuminaireHeight);
        }

        /// <summary>
        /// Does nothing by default; layouts that rotate override it.
        /// </summary>
        protected virtual void RotateLuminaires(Vector3D rotationPoint)
        {
        }
    }
}
