/*
 * Formats the article's own width, length and height through the shared dimension query.
 */
using Landeno.PlugInComponents.Model;

namespace Landeno.Fennorix.Catalogue.Services.Query
{
    public class GetLuminaireDimensions : DimensionsBaseQuery
    {
        public GetLuminaireDimensions()
            : base(
            a => a.Width, 
            a => a.Length,
            a => a.Height)
        {
        }
    }
}
