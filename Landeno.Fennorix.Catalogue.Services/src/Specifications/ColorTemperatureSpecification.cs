using System.Collections.Generic;
using Landeno.PlugInComponents.Model;

namespace Landeno.Fennorix.Catalogue.Services.Specifications
{
    /// <summary>
    /// Spezifikation für Farbtemperatur
    /// keine Sprachmerkmale 
    /// </summary>
    /// <example>
    /// <code>
    /// var specification = new ColorTemperatureSpecification( "WW" );
    /// articles.Find(specification);
    /// </code>
    /// </example>
    /// <see cref="string"/>
    public class ColorTemperatureSpecification : LampSpecification
    {
        /// <summary>
        /// Matches on Lamp.ColorTemperature. Passing only blank values disables the filter.
        /// </summary>
        public ColorTemperatureSpecification(string value)
            : base(x => x.ColorTemperature, value)
        {
        }

        public ColorTemperatureSpecification(IEnumerable<string> values)
            : base(x => x.ColorTemperature, values)
        {
        }
    }
}
