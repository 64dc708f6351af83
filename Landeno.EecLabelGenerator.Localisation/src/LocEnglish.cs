using Landeno.EecLabelGenerator.Contract;

namespace Landeno.EecLabelGenerator.Localisation
{
    /// <summary>
    ///     Classe implementation for the English localisation.
    /// </summary>
    internal class LocEnglish : ILocalisation
    {
        /// <summary>
        /// Takes care of the actual translation.
        /// </summary>
        public void Translate()
        {
            // Builds the English text blocks and replaces any earlier set on each call. Strings
            // are broken into lines by hand, with two to four lines per block. LampCannotBeChanged
            // and LedLampCannotBeChanged hold similar wording; only the latter names LED lamps and
            // ends with a period. The factory registers this class under 2057, which matches LocaleId.
            Translations = new EecTranslations
            {
                CompatibleWithBulbs = new EecTextBlock
                {
                    Line1 = "This luminaire is",
                    Line2 = "compatible with bulbs",
                    Line3 = "of the energy classes"
                },
                ContainsLed = new EecTextBlock
                {
                    Line1 = "This luminaire",
                    Line2 = "contains built-in",
                    Line3 = "LED lamps."
                },
                ContainsLedAndSocket = new EecTextBlock
                {
                    Line1 = "This luminaire contains",
                    Line2 = "built-in LED lamps and",
                    Line3 = "has sockets for bulbs of",
                    Line4 = "the energy classes:"
                },
                LampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "The lamps cannot be",
                    Line2 = "changed in the luminaire"
                },
                SoldWithBulb = new EecTextBlock
                {
                    Line1 = "This luminaire is sold with a bulb",
                    Line2 = "of the energy class:"
                },
                LedLampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "The LED lamps cannot be",
                    Line2 = "changed in the luminaire."
                }
            };
        }

        /// <summary>
        /// Gets the ISO language code.
        /// </summary>
        public string IsoCode => "en";

        /// <summary>
        /// Gets the locale identifier.
        /// </summary>
        public int LocaleId => 2057;

        /// <summary>
        /// Gets the translations which are object of this localisation.
        /// </summary>
        public EecTranslations Translations { get; set; }
    }

}
