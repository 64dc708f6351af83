/*
 * Matches articles having any lamp whose Color equals the given text.
 */
namespace Landeno.Fennorix.Catalogue.Services.Specifications
{
    public class LightColorSpecification : LampSpecification
    {
        public LightColorSpecification(string value)
            : base(x => x.Color, value)
        {
        }
    }
}
