/*
 * Describes a dash pattern and writes it out as a XAML StrokeDashArray attribute fragment, which
 * the stroke styles insert into their output.
 */
namespace Landeno.PhotometrySuite.Gfx.Xaml;

public class DashArray : IDashArray, INonDrawable
{
    public DashArray()
    {
        // The default pattern draws 5 units and then leaves a 2-unit gap.
        Solid = 5;
        Gap = 2;
    }

    public DashArray(double solid, double gap)
    {
        Solid = solid;
        Gap = gap;
    }

    public double Solid { get; set; }

    public double Gap { get; set; }
    
    public object Transform()
    {
        return FormattableString.Invariant($"StrokeDashArray='{Solid},{Gap}'");
    }
}
