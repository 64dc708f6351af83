// Stands in for Ecrion.Ultrascale.RenderingParameters and Settings (commercial renderer, not served).
namespace Ecrion.Ultrascale
{
    public class RenderingParameters
    {
        public Engine.OutputFormat OutputFormat { get; set; }
    }

    public static class Settings
    {
        public static string LicenseKey { get; set; }
    }
}
