/*
 * Supplies the Estonian label texts for factory key 1061, equal to LocaleId, as six hand-wrapped
 * text blocks. Translations stays null until Translate runs. The factory calls Translate once per
 * cached instance and later reads the result and IsoCode "et" from that same object. Both
 * identifying properties are constants.
 */
using Landeno.EecLabelGenerator.Contract;

namespace Landeno.EecLabelGenerator.Localisation
{
    /// <summary>
    ///     Classe implementation for the Estonian localisation.
    /// </summary>
    internal class LocEstonian : ILocalisation
    {
        /// <summary>
        /// Takes care of the actual translation.
        /// </summary>
        public void Translate()
        {
            // Every call creates a new set and drops the old one. Line breaks are written into the
            // strings, not computed from width. ContainsLedAndSocket fills six lines, Line1 to
            // Line6, so EecTextBlock must offer at least six line slots for this text to fit. The
            // other blocks hold three, three, two, three and two lines.
            Translations = new EecTranslations
            {
                CompatibleWithBulbs = new EecTextBlock
                {
                    Line1 = "Sellesse valgustisse",
                    Line2 = "saab panna järgmiste",
                    Line3 = "energiaklasside lampe:"
                },
                ContainsLed = new EecTextBlock
                {
                    Line1 = "See valgusti sisaldab",
                    Line2 = "sisseehitatud",
                    Line3 = "leedlampe."
                },
                ContainsLedAndSocket = new EecTextBlock
                {
                    Line1 = "See valgusti sisaldab",
                    Line2 = "sisseehitatud leedlampe, ",
                    Line3 = "samuti lambipesi, ",
                    Line4 = "millesse saab panna",
                    Line5 = "järgmiste",
                    Line6 = "energiaklasside lampe:"
                },
                LampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Valgustis olevaid lampe ei saa",
                    Line2 = "vahetada."
                },
                SoldWithBulb = new EecTextBlock
                {
                    Line1 = "Seda valgustit müüakse koos",
                    Line2 = "lambiga, mille",
                    Line3 = "energiaklass on:"
                },
                LedLampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Valgustis olevaid leedlampe ei",
                    Line2 = "saa vahetada."
                }
            };
        }

        /// <summary>
        /// Gets the ISO language code.
        /// </summary>
        public string IsoCode => "et";

        /// <summary>
        /// Gets the locale identifier.
        /// </summary>
        public int LocaleId => 1061;

        /// <summary>
        /// Gets the translations which are object of this localisation.
        /// </summary>
        public EecTranslations Translations { get; set; }
    }
}
