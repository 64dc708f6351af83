/*
 * Gives the Dutch label wording as six preformatted text blocks, created by the factory under key
 * 1043, the same value LocaleId returns. Translations is null until Translate is called. The
 * factory makes that call once, right after constructing the object, and afterwards reads only the
 * cached Translations and IsoCode. IsoCode is "nl".
 */
using Landeno.EecLabelGenerator.Contract;

namespace Landeno.EecLabelGenerator.Localisation
{
    /// <summary>
    ///     Classe implementation for the Dutch localisation.
    /// </summary>
    internal class LocDutch : ILocalisation
    {
        /// <summary>
        /// Takes care of the actual translation.
        /// </summary>
        public void Translate()
        {
            // Builds a complete EecTranslations and assigns it in one step, so a caller never sees
            // a partly filled set. Lines are broken by hand and hold whole words only. The blocks
            // are three, three, five, two, three and three lines long, with ContainsLedAndSocket
            // the longest at five.
            Translations = new EecTranslations
            {
                CompatibleWithBulbs = new EecTextBlock
                {
                    Line1 = "In deze armatuur",
                    Line2 = "passen lampen van",
                    Line3 = "energieklassen:"
                },
                ContainsLed = new EecTextBlock
                {
                    Line1 = "Deze armatuur bevat",
                    Line2 = "ingebouwde",
                    Line3 = "LED-lampen."
                },
                ContainsLedAndSocket = new EecTextBlock
                {
                    Line1 = "Deze armatuur bevat",
                    Line2 = "ingebouwde",
                    Line3 = "LED-lampen en heeft",
                    Line4 = "fittingen voor lampen",
                    Line5 = "van energieklassen:"
                },
                LampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "In de armatuur kunnen de",
                    Line2 = "lampen niet worden vervangen."
                },
                SoldWithBulb = new EecTextBlock
                {
                    Line1 = "De armatuur wordt verkocht met",
                    Line2 = "een lamp van",
                    Line3 = "energieklasse:"
                },
                LedLampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "De LED-lampen in de armatuur",
                    Line2 = "kunnen niet worden",
                    Line3 = "vervangen."
                }
            };
        }

        /// <summary>
        /// Gets the ISO language code.
        /// </summary>
        public string IsoCode => "nl";

        /// <summary>
        /// Gets the locale identifier.
        /// </summary>
        public int LocaleId => 1043;

        /// <summary>
        /// Gets the translations which are object of this localisation.
        /// </summary>
        public EecTranslations Translations { get; set; }
    }
}
