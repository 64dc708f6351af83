using System;
using System.Collections.Generic;
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Core.Models;

/// <summary>
/// The 145 sky patches of Tregenza's subdivision of the hemisphere: eight rings of 1, 6, 12, 18,
/// 24, 24, 30 and 30 patches, from the zenith down to the ring centred at 6° altitude (zenith angle
/// of the ring centres 0°, 12°, ... 84°), each ring starting at azimuth 0. The values are one per
/// patch in that order, and the mesh joins the patch centres of neighbouring rings to triangles.
/// </summary>
public class TregenzaSkyModel
{
    private TregenzaSkyModel(double[] transmissionValues)
    {
        TransmissionValues = transmissionValues;
        var offsets = new int[PhiPerCircle.Length];
        var count = 0;
        for (var ring = 0; ring < PhiPerCircle.Length; ring++)
        {
            offsets[ring] = count;
            count += PhiPerCircle[ring];
        }

        // Patch centres in an azimuthal equidistant projection: the distance from the centre is
        // the zenith angle over 90°, azimuth phi turns by -phi as in the charts.
        Directions = new Vector3D[count];
        for (var ring = 0; ring < PhiPerCircle.Length; ring++)
        {
            for (var j = 0; j < PhiPerCircle[ring]; j++)
            {
                var phi = -GetAzimuth(ring, j) * Math.PI / 180.0;
                var r = ThetaAngles[ring] / 90.0;
                Directions[offsets[ring] + j] = new Vector3D(r * Math.Cos(phi), r * Math.Sin(phi), 0);
            }
        }

        // Neighbouring rings are stitched by walking both by azimuth and always advancing the
        // patch whose successor comes first.
        for (var ring = 0; ring < PhiPerCircle.Length - 1; ring++)
        {
            int inner = PhiPerCircle[ring], outer = PhiPerCircle[ring + 1], i = 0, o = 0;
            while (i < inner || o < outer)
            {
                var nextInner = i < inner ? GetAzimuth(ring, i + 1) : double.MaxValue;
                var nextOuter = o < outer ? GetAzimuth(ring + 1, o + 1) : double.MaxValue;
                var a = offsets[ring] + i % inner;
                var b = offsets[ring + 1] + o % outer;
                if (inner > 1 && nextInner <= nextOuter)
                {
                    AddTriangle(a, b, offsets[ring] + ++i % inner);
                }
                else
                {
                    AddTriangle(a, b, offsets[ring + 1] + ++o % outer);
                    if (inner == 1)
                    {
                        i = inner;
                    }
                }
            }
        }
    }

    public int[] PhiPerCircle { get; } = [1, 6, 12, 18, 24, 24, 30, 30];

    /// <summary>The zenith angle (°) of each ring's patch centres.</summary>
    public double[] ThetaAngles { get; } = [0, 12, 24, 36, 48, 60, 72, 84];

    public double[] TransmissionValues { get; }

    public Vector3D[] Directions { get; }

    public List<Triangle> Mesh { get; } = [];

    /// <summary>
    /// The model keeps the given array, so later changes of its values show in the model.
    /// </summary>
    public static TregenzaSkyModel Create(double[] transmissionValues) => new(transmissionValues);

    private double GetAzimuth(int ring, int patch) => patch * 360.0 / PhiPerCircle[ring];

    /// <summary>
    /// The corners are ordered so that (b - a) × (c - a) is positive.
    /// </summary>
    private void AddTriangle(int a, int b, int c)
    {
        var ab = Directions[b] - Directions[a];
        var ac = Directions[c] - Directions[a];
        Mesh.Add(ab.X * ac.Y - ab.Y * ac.X >= 0 ? new Triangle(Directions, [a, b, c]) : new Triangle(Directions, [a, c, b]));
    }

    /// <summary>
    /// Three patches of the mesh: Indexes into the values and into Directions.
    /// </summary>
    public class Triangle(Vector3D[] directions, int[] indexes)
    {
        public Vector3D[] Directions { get; } = directions;

        public int[] Indexes { get; } = indexes;
    }
}
