namespace Landeno.PhotometrySuite.Charts.DataInterface
{
    /// <summary>
    /// The settings of a polar light distribution chart as the old chart entry (Charts.Module) hands
    /// them out: the members its callers set.
    /// </summary>
    public interface IPolarLdcSettings
    {
        CanvasSize Dimensions { get; set; }
        bool DrawFrame { get; set; }
        double FrameWidth { get; set; }
        SKColorWrapper CrossLineColor { get; set; }
        double FontSizeHugeInPt { get; set; }
        double FontSizeNormalInPt { get; set; }
        double FontSizeSmallInPt { get; set; }
        bool ShowLegend { get; set; }
        bool ShowPlanesLegend { get; set; }
        bool ShowAngles { get; set; }
        bool ShowIntensities { get; set; }
        bool ShowEfficiency { get; set; }
        bool ShowEfficacy { get; set; }
        bool DoAutoscaleFontSizeAndLineThickness { get; set; }
        double OtherFlux { get; set; }
    }
}
