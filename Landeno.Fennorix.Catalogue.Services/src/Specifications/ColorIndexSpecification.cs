using System.Collections.Generic;
using Landeno.PlugInComponents.Model;

namespace Landeno.Fennorix.Catalogue.Services.Specifications
{
    /// <summary>
    /// Spezifikation für Farbwiedergabeindex
    /// keine Sprachmerkmale 
    /// </summary>
    /// <example>
    /// <code>
    /// var specification = new ColorIndexSpecification( 70 );
    /// articles.Find(specification);
    /// </code>
    /// </example>
    /// <see cref="int"/>
    public class ColorIndexSpecification : LampSpecification
    {
        /// <summary>
        /// Integer match on Lamp.ColorIndex; any lamp with an equal value is enough. No value acts
        /// as match-all.
        /// </summary>
        public ColorIndexSpecification(int value)
            : base(x => x.ColorIndex, value)
        {
        }


        public ColorIndexSpecification(IEnumerable<int> values)
            : base(x => x.ColorIndex, values)
        {
        }
    }
}
