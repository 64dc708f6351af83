namespace Structure
{
    /// <summary>Process wide switch: when set, the catalogue code runs its work on one core.</summary>
    public static class ProcessorControls
    {
        public static bool IsSingleCoreMode { get; set; }
    }
}
