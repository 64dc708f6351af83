using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Core.Models;

namespace Landeno.PhotometrySuite.Charts.GlareRatingChart;

public class GlareRatingDimensionsCalculator : DataTableDimensionsCalculator
{
  /// <summary>
  /// Grows the font while the text is smaller in either dimension and shrinks it while it
  /// overflows. It stops once it has moved both ways, or once shrunk text fits again, and FontSize is changed on textStyle.
  /// Size 6 is a floor: text that still overflows there is returned as is.
  /// </summary>
  public Size2D OptimizeFontSize(string text, TextStyle textStyle, Size2D maxTextSize)
  {
    var increased = false;
    var decreased = false;
    Size2D size2D;
    do
    {
      size2D = Chart.MeasureText(text, textStyle);
      if (size2D.Width > maxTextSize.Width || size2D.Height > maxTextSize.Height)
      {
        if (textStyle.FontSize <= 6.0)
          return size2D;

        --textStyle.FontSize;
        decreased = true;
      }
      else if (size2D.Width < maxTextSize.Width || size2D.Height < maxTextSize.Height)
      {
        if (decreased)
          return size2D;

        ++textStyle.FontSize;
        increased = true;
      }
    }
    while (!(increased & decreased));
    return size2D;
  }
}
