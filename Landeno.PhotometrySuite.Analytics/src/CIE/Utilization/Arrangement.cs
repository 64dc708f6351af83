/*
 * Holds the geometry shared by luminaire arrangements: luminaire size, an origin raised to the
 * suspension height, a capped luminaire count and a list of placed positions. Derived arrangements
 * override CalculatePositions, call this base version to get the clamped count, fill
 * LuminairePositions, and may override RotateLuminaires. Helpers rebuild every stored position for
 * a new height or a translation, and derive a height from room height, suspension and luminaire
 * height.
 */
using System.Collections.Generic;
using FluentResults;
using System.Linq;
using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Core.Calculation;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;
using System;

namespace Landeno.PhotometrySuite.Analytics.CIE.Utilization
{
    public class Arrangement : IArrangement
    {
        public List<ProductPosition> LuminairePositions { get; set; }

        public Arrangement(Point3D origin, double luminaireLength, 
            double luminaireWidth, double luminaireHeight, double suspension, int maxLuminaireCount = 50000)
        {
            if(luminaireLength <= 0.0)
            {
                throw new ArgumentOutOfRangeException("luminaireLength");
            }
            // The origin keeps its X and Y, but its Z is replaced by the suspension value.
            Origin = new Point3D(origin.X, origin.Y, suspension);
            LuminaireWidth = luminaireWidth;
            LuminaireLength = luminaireLength;
            LuminaireHeight = luminaireHeight;
            LuminaireArea = luminaireWidth * luminaireLength;
            // When the width makes the area zero, the area falls back to length squared, so a zero
            // width still gives a usable area for the area-based count in ArrangementCalculator.
            if(LuminaireArea.IsZero())
            {
                LuminaireArea = luminaireLength * luminaireLength;
            }
            MaxLuminaireCount = maxLuminaireCount;
            LuminairePositions = new List<ProductPosition>();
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

        /// <summary>
        /// Replaces each entry with a new ProductPosition built from its old position and the given
        /// height, keeping its Index and this arrangement's dimensions.
        /// </summary>
        public void SetLeoHeight(double height)
        {
            for(int i = 0; i < LuminairePositions.Count; ++i)
            {
                var luminairePos = LuminairePositions[i];
                var newPosition = new Point3D(luminairePos.Position, height);
                LuminairePositions[i] = new ProductPosition(newPosition, luminairePos.Index, LuminaireLength, LuminaireWidth, LuminaireHeight);
            }
        }

        /// <summary>
        /// Returns the largest roomHeight - Suspension - h over all distributions, never below 0;
        /// an empty list gives 0. Each item is cast to IEulumdat, so any other kind throws
        /// InvalidCastException.
        /// </summary>
        public Result<double> GetLeoHeight(double roomHeight, IList<IPhotometryData> lds)
        {
            if (Suspension >= roomHeight)
            {
                return Result.Fail("Suspension should not be greater than room height.");
            }
            double upWps = 0;

            foreach (var ld in lds)
            {
                var gAngles = ((IEulumdat)ld).GAngles;
                // A gamma range that crosses 90 degrees halves the luminaire height. Example:
                // roomHeight 3, Suspension 0.5 and LuminaireHeight 0.2 with such a range give 3 -
                // 0.5 - 0.1 = 2.4.
                double h = (gAngles.Last() > 90 && gAngles.First() < 90) ? LuminaireHeight / 2 : LuminaireHeight;
                double actUpWps = roomHeight - Suspension - h;
                if (actUpWps > upWps) 
                {
                    upWps = actUpWps;
                }
            }

            return upWps;
        }

        public Result<double> GetLeoHeight(double roomHeight, IList<FluxCodeLeo> fcLeos)
        {
            if (Suspension >= roomHeight)
            {
                return Result.Fail("Suspension should not be greater than room height.");
            }
            double upWps = 0;

            foreach (var ld in fcLeos)
            {
                // Same rule as the other overload, but each leo's own Height is used, and it is
                // halved when its Fc4 flux code is below 1.
                double h = ld.FluxCode.Fc4 < 1 ? ld.Height / 2 : ld.Height;
                double actUpWps = roomHeight - Suspension - h;
                if (actUpWps > upWps)
                {
                    upWps = actUpWps;
                }
            }

            return upWps;
        }

        public virtual void Move(Point3D roomOrigin)
        {
            Origin.Move(Point3D.Zero - roomOrigin);
        }

        /// <summary>
        /// Only clamps the count into 1..MaxLuminaireCount: 0 becomes 1, and 60000 becomes 50000
        /// with the default cap. isArrangementGiven is ignored here, and no positions are created.
        /// </summary>
        public virtual int CalculatePositions(int countOfLuminaires, bool isArrangementGiven)
        {
            LuminaireCount = countOfLuminaires < 1 ? 1 : countOfLuminaires;
            if(LuminaireCount > MaxLuminaireCount)
            {
                LuminaireCount = MaxLuminaireCount;
            }
            return LuminaireCount;
        }
        
        public void MoveLuminairePositions(Vector3D transition)
        {
            for(int i = 0; i < LuminairePositions.Count; ++i)
            {
                LuminairePositions[i] = new ProductPosition(new Point3D(LuminairePositions[i].Position + transition), 
                    LuminairePositions[i].Index, LuminaireLength, LuminaireWidth, LuminaireHeight);
            }
        }

        /// <summary>
        /// Empty hook; subclasses override it to rotate the positions they create.
        /// </summary>
        protected virtual void RotateLuminaires(Vector3D rotationPoint)
        {
        }
    }
}
