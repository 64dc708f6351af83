using System.Collections.Generic;
using Landeno.PlugInComponents.Model;


namespace Landeno.Fennorix.Catalogue.Services.Specifications
{
    /// <summary>
    /// Spezifikation hinsichtlich des LampenTypes.
    /// Keine Sprachenabhaengogkeit.
    /// </summary>
    /// <see cref="Lamp"/>
    /// <example>
    /// Linear Leuchtstofflampen
    /// <code>
    /// var specification = new LampTypeSpecification( "ESTF" );
    /// articles.Find( specification );
    /// </code>
    /// </example>
    public class LampTypeSpecification : LampSpecification
    {
        /// <summary>
        /// Matches Lamp.DCLampType against any of the given values. Blank values alone accept every
        /// article.
        /// </summary>
        public LampTypeSpecification(string value)
            : base(x => x.DCLampType, new[] { value })
        {
        }


        public LampTypeSpecification(IEnumerable<string> value)
            : base(x => x.DCLampType, value)
        {
        }
    }
}
