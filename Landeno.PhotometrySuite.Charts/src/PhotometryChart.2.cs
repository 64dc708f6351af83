/*
 * Base for photometry charts that holds the photometry data and passes its message handler to
 * Chart; it also rounds a maximum up to a scale end and step count.
 */
using System;
using Landeno.PhotometrySuite.Charts.DataInterface;
using Landeno.PhotometrySuite.Charts.Public;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Public;

namespace Landeno.PhotometrySuite.Charts
{
   internal abstract class PhotometryChart : Chart, IPhotometryChart
   {
      #region Constructors

      protected PhotometryChart(IPhotometryData data, ISettings settings)
         : base(data.MsgHandler, settings)
      {
         Data = data;
      }

      #endregion

      #region Properties

      protected IPhotometryData Data { get; }

      #endregion

      #region Protected Methods

      protected int ScaleSystem(double maxIntensity, ref double maxValue)
      {
         if (maxIntensity.IsZero())
            return 5;

         var iV = new[]
         {
            10.0, 12.0, 12.5, 14.0, 15.0, 16.0, 17.5, 20.0, 24.0, 25.0, 28.0, 30.0, 35.0, 40.0, 50.0, 60.0, 70.0, 75.0,
            80.0, 90.0, 100.0
         };

         var iT = new[] { 5, 6, 5, 7, 5, 8, 7, 5, 6, 5, 7, 6, 7, 5, 5, 6, 7, 5, 5, 6, 5 };

         // Reduces the value to a mantissa in [10, 100) and takes the first table entry not below
         // it: 3456 gives i = 2 and j = 34.56, so the entry is 35, maxValue becomes 3500 and 7
         // steps are returned.
         var i = Convert.ToInt32(Math.Floor(Math.Log10(maxIntensity) - 1.0));
         var j = maxIntensity / Math.Pow(10.0, i);
         var k = 0;

         while ((k <= 20) && (iV[k] < j))
            k++;

         maxValue = iV[k] * Math.Pow(10.0, i);

         return iT[k];
      }

      #endregion
   }
}
