/*
 * Formats installation dimensions through the base query, using installation width, length and
 * depth as the three sizes.
 */
using Landeno.PlugInComponents.Model;

namespace Landeno.Fennorix.Catalogue.Services.Query
{
    public class GetInstallationDimensions : DimensionsBaseQuery
    {
        public GetInstallationDimensions() : base(
            a => a.InstallationWidth, 
            a => a.InstallationLength,
            a => a.InstallationDepth)
        {
        }
    }
}
