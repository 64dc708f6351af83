using System;

namespace Landeno.PhotometrySuite.Core.MathFunctions
{
    /// <summary>
    /// A direction in the C-gamma system of a light distribution: Phi is the C angle (from +X
    /// towards +Y), Theta the gamma angle measured from the nadir (-Z), so Theta 0° points down
    /// and 180° up.
    /// </summary>
    public struct SpherePoint3D
    {
        public SpherePoint3D(double phiInDegree, double thetaInDegree, double radius)
        {
            PhiInDegree = phiInDegree;
            ThetaInDegree = thetaInDegree;
            Radius = radius;
        }

        public double PhiInDegree { get; set; }
        public double ThetaInDegree { get; set; }
        public double Radius { get; set; }

        public Vector3D ToVector3D()
        {
            var phi = PhiInDegree.ToRadian();
            var theta = ThetaInDegree.ToRadian();
            return new Vector3D(Radius * Math.Sin(theta) * Math.Cos(phi),
                                Radius * Math.Sin(theta) * Math.Sin(phi),
                                -Radius * Math.Cos(theta));
        }
    }
}
