/*
 * Holds one rotation value in a static property that all callers share.
 */
namespace PhotometryExport
{
  public static class RotationStat
    {
        public static int Rotation { get; set; }
    }
}
