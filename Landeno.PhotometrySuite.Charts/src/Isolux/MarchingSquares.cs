/*
 * Traces isolux contour segments over a rectangular calculation grid by marching squares.
 * CalculateLineElements marks each grid value that is at or above the level in BinaryGridValues.
 * It then builds a four-bit corner mask for each cell of adjacent points, turns the mask into a
 * case code with GetIsoContour and gets the cell's segment from CalculateLineElement. That
 * method's edge crossings come from LinearInterpolation, which reads the level from _isolux, so
 * CalculateLineElements sets that level first.
 */
using Landeno.PhotometrySuite.Charts.Abstractions.Enums;
using Landeno.PhotometrySuite.Charts.Abstractions.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Models;

namespace Landeno.PhotometrySuite.Charts.Isolux;

public class MarchingSquares(CalculationGrid calculationGrid) : IMarchingSquares
{
  private double _isolux;

  /// <summary>
  /// Sized from the constructor's grid and overwritten on every CalculateLineElements call;
  /// afterwards it holds the at-or-above mask for the last level.
  /// </summary>
  public bool[] BinaryGridValues { get; } = new bool[calculationGrid.Values.Length];

  public double ThresholdIlluminance { get; set; }

  public CalculationGrid CalculationGrid { get; set; } = calculationGrid;

  public List<Vector3D[]> CalculateLineElements(double isolux)
  {
    _isolux = isolux;

    var _dataPointsOfSquare = new Vector3D[4];
    var lineElements = new List<Vector3D[]>();
    var values = CalculationGrid.Values;

    for (var index = 0; index < values.Length; ++index)
    {
      BinaryGridValues[index] = values[index] >= isolux;
    }

    // Values and Points are read row-major (index = row * XCount + column). Stopping one short of
    // YCount and XCount keeps the right and lower neighbours in range, and a grid with fewer than
    // two rows or columns yields an empty list.
    for (var index1 = 0; index1 < CalculationGrid.YCount - 1; ++index1)
    {
      for (var index2 = 0; index2 < CalculationGrid.XCount - 1; ++index2)
      {
        var vertex = default(Vertex);
        // index3 is the cell's TopLeft corner and index4 the point one row further on. Example: if
        // only index3 is at or above the level, the mask is TopLeft, which gives code 3, a segment
        // across the edges from corner 0 to 2 and from 0 to 1.
        var index3 = (index1 * CalculationGrid.XCount) + index2;
        var index4 = index3 + CalculationGrid.XCount;
        if (BinaryGridValues[index3])
          vertex |= Vertex.TopLeft;
        if (BinaryGridValues[index3 + 1])
          vertex |= Vertex.TopRight;
        if (BinaryGridValues[index4])
          vertex |= Vertex.BottomLeft;
        if (BinaryGridValues[index4 + 1])
          vertex |= Vertex.BottomRight;
        // Codes 1 and 9 mean that no corner or every corner is at or above the level, so no
        // contour crosses the cell.
        if (GetIsoContour(vertex) != 1 && GetIsoContour(vertex) != 9)
        {
          // CalculateLineElement relies on the corner order 0 TopLeft, 1 TopRight, 2 BottomLeft, 3
          // BottomRight, and Z carries each corner's illuminance for interpolation.
          _dataPointsOfSquare[0] = CalculationGrid.Points[index3];
          _dataPointsOfSquare[1] = CalculationGrid.Points[index3 + 1];
          _dataPointsOfSquare[2] = CalculationGrid.Points[index4];
          _dataPointsOfSquare[3] = CalculationGrid.Points[index4 + 1];
          _dataPointsOfSquare[0].Z = CalculationGrid.Values[index3];
          _dataPointsOfSquare[1].Z = CalculationGrid.Values[index3 + 1];
          _dataPointsOfSquare[2].Z = CalculationGrid.Values[index4];
          _dataPointsOfSquare[3].Z = CalculationGrid.Values[index4 + 1];
          // Diagonal corners (codes 8 and 16) leave all four edges crossed, so each is split into
          // two single-corner cuts: 8 into 2 and 4, and 16 into 3 and 5.
          if (GetIsoContour(vertex) == 8)
          {
            lineElements.Add(CalculateLineElement(2, _dataPointsOfSquare));
            lineElements.Add(CalculateLineElement(4, _dataPointsOfSquare));
          }
          else if (GetIsoContour(vertex) == 16)
          {
            lineElements.Add(CalculateLineElement(3, _dataPointsOfSquare));
            lineElements.Add(CalculateLineElement(5, _dataPointsOfSquare));
          }
          else
            lineElements.Add(CalculateLineElement(GetIsoContour(vertex), _dataPointsOfSquare));
        }
      }
    }
    return lineElements;
  }

  /// <summary>
  /// Each case pairs a code with its complement (2/10, 3/11, 4/12, 5/13, 6/14, 7/15), since
  /// flipping every corner crosses the same two edges. Each endpoint takes one coordinate from a
  /// corner and interpolates the other along a crossed edge; for code 2, the segment joins the edge
  /// between corners 0 and 2 to the edge between corners 2 and 3.
  /// </summary>
  public Vector3D[] CalculateLineElement(int isoContour, Vector3D[] dataPointsOfSquare)
  {
    var point2DArray = new Vector3D[2];
    switch (isoContour)
    {
      case 2:
      case 10:
        point2DArray[0].X = dataPointsOfSquare[2].X;
        point2DArray[1].Y = dataPointsOfSquare[2].Y;
        point2DArray[0].Y = LinearInterpolation(dataPointsOfSquare[0].Y, dataPointsOfSquare[2].Y, dataPointsOfSquare[0].Z, dataPointsOfSquare[2].Z);
        point2DArray[1].X = LinearInterpolation(dataPointsOfSquare[2].X, dataPointsOfSquare[3].X, dataPointsOfSquare[2].Z, dataPointsOfSquare[3].Z);
        break;
      case 3:
      case 11:
        point2DArray[0].X = dataPointsOfSquare[0].X;
        point2DArray[1].Y = dataPointsOfSquare[0].Y;
        point2DArray[0].Y = LinearInterpolation(dataPointsOfSquare[0].Y, dataPointsOfSquare[2].Y, dataPointsOfSquare[0].Z, dataPointsOfSquare[2].Z);
        point2DArray[1].X = LinearInterpolation(dataPointsOfSquare[0].X, dataPointsOfSquare[1].X, dataPointsOfSquare[0].Z, dataPointsOfSquare[1].Z);
        break;
      case 4:
      case 12:
        point2DArray[0].X = dataPointsOfSquare[1].X;
        point2DArray[1].Y = dataPointsOfSquare[1].Y;
        point2DArray[0].Y = LinearInterpolation(dataPointsOfSquare[1].Y, dataPointsOfSquare[3].Y, dataPointsOfSquare[1].Z, dataPointsOfSquare[3].Z);
        point2DArray[1].X = LinearInterpolation(dataPointsOfSquare[0].X, dataPointsOfSquare[1].X, dataPointsOfSquare[0].Z, dataPointsOfSquare[1].Z);
        break;
      case 5:
      case 13:
        point2DArray[0].X = dataPointsOfSquare[3].X;
        point2DArray[1].Y = dataPointsOfSquare[3].Y;
        point2DArray[0].Y = LinearInterpolation(dataPointsOfSquare[1].Y, dataPointsOfSquare[3].Y, dataPointsOfSquare[1].Z, dataPointsOfSquare[3].Z);
        point2DArray[1].X = LinearInterpolation(dataPointsOfSquare[2].X, dataPointsOfSquare[3].X, dataPointsOfSquare[2].Z, dataPointsOfSquare[3].Z);
        break;
      case 6:
      case 14:
        point2DArray[0].Y = dataPointsOfSquare[0].Y;
        point2DArray[1].Y = dataPointsOfSquare[2].Y;
        point2DArray[0].X = LinearInterpolation(dataPointsOfSquare[0].X, dataPointsOfSquare[1].X, dataPointsOfSquare[0].Z, dataPointsOfSquare[1].Z);
        point2DArray[1].X = LinearInterpolation(dataPointsOfSquare[2].X, dataPointsOfSquare[3].X, dataPointsOfSquare[2].Z, dataPointsOfSquare[3].Z);
        break;
      case 7:
      case 15:
        point2DArray[0].X = dataPointsOfSquare[2].X;
        point2DArray[1].X = dataPointsOfSquare[3].X;
        point2DArray[0].Y = LinearInterpolation(dataPointsOfSquare[0].Y, dataPointsOfSquare[2].Y, dataPointsOfSquare[0].Z, dataPointsOfSquare[2].Z);
        point2DArray[1].Y = LinearInterpolation(dataPointsOfSquare[1].Y, dataPointsOfSquare[3].Y, dataPointsOfSquare[1].Z, dataPointsOfSquare[3].Z);
        break;
    }
    return point2DArray;
  }

  /// <summary>
  /// Moves away from coordinate1 by the coordinate span times the share of the illuminance gap up
  /// to the level. For example, coordinates 0 and 2 with illuminances 100 and 300 at level 150 give
  /// 2 / 200 * 50 = 0.5.
  /// </summary>
  public double LinearInterpolation(double coordinate1, double coordinate2, double illuminance1, double illuminance2) => Math.Abs(coordinate1 - coordinate2) / Math.Abs(illuminance1 - illuminance2) * Math.Abs(_isolux - illuminance1) + coordinate1;

  /// <summary>
  /// Maps the sixteen corner masks to codes 1 to 16: 2 to 5 for one corner; 6, 7, 8, 14, 15 and 16
  /// for two; 10 to 13 for three; and 9 for all four. The empty mask falls to the default, 1.
  /// </summary>
  public int GetIsoContour(Vertex vertex)
  {
    switch (vertex)
    {
      case Vertex.BottomLeft:
        return 2;
      case Vertex.TopLeft:
        return 3;
      case Vertex.TopRight:
        return 4;
      case Vertex.BottomRight:
        return 5;
      case Vertex.BottomLeft | Vertex.TopLeft:
        return 6;
      case Vertex.BottomLeft | Vertex.BottomRight:
        return 7;
      case Vertex.BottomLeft | Vertex.TopRight:
        return 8;
      case Vertex.TopLeft | Vertex.TopRight | Vertex.BottomLeft | Vertex.BottomRight:
        return 9;
      case Vertex.TopLeft | Vertex.TopRight | Vertex.BottomRight:
        return 10;
      case Vertex.TopRight | Vertex.BottomLeft | Vertex.BottomRight:
        return 11;
      case Vertex.TopLeft | Vertex.BottomLeft | Vertex.BottomRight:
        return 12;
      case Vertex.TopLeft | Vertex.TopRight | Vertex.BottomLeft:
        return 13;
      case Vertex.TopRight | Vertex.BottomRight:
        return 14;
      case Vertex.TopLeft | Vertex.TopRight:
        return 15;
      case Vertex.TopLeft | Vertex.BottomRight:
        return 16;
      default:
        return 1;
    }
  }
}
