/*
 * Supplies the German label texts for factory key 1031, which matches LocaleId, as six blocks
 * wrapped by hand. The factory builds one instance, calls Translate on it once and caches it, so
 * later lookups return the same Translations object. Before Translate runs, Translations is null.
 * IsoCode returns the constant "de".
 */
using Landeno.EecLabelGenerator.Contract;

namespace Landeno.EecLabelGenerator.Localisation
{
    /// <summary>
    ///     Classe implementation for the German localisation.
    /// </summary>
    internal class LocGerman : ILocalisation
    {
        /// <summary>
        /// Takes care of the actual translation.
        /// </summary>
        public void Translate()
        {
            // Replaces Translations with a fully built set on every call. Line breaks are part of
            // the strings, and several words are split with a trailing hyphen (LED-Lam-/pen,
            // wer-/den, Energie-/klasse), while ContainsLedAndSocket splits Ener/gieklassen across
            // two lines without one. The blocks hold four, three, five, three, three and three
            // lines.
            Translations = new EecTranslations
            {
                CompatibleWithBulbs = new EecTextBlock
                {
                    Line1 = "Diese Leuchte ist",
                    Line2 = "geeignet für",
                    Line3 = "Leuchtmittel der",
                    Line4 = "Energieklassen:"
                },
                ContainsLed = new EecTextBlock
                {
                    Line1 = "Diese Leuchte enthält",
                    Line2 = "eingebaute LED-Lam-",
                    Line3 = "pen."
                },
                ContainsLedAndSocket = new EecTextBlock
                {
                    Line1 = "Diese Leuchte enthält",
                    Line2 = "eingebaute LED-Lampen",
                    Line3 = "und hat Fassungen für",
                    Line4 = "Leuchtmittel der Ener",
                    Line5 = "gieklassen:"
                },
                LampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Die Lampen können in der",
                    Line2 = "Leuchte nicht ausgetauscht wer-",
                    Line3 = "den"
                },
                SoldWithBulb = new EecTextBlock
                {
                    Line1 = "Die Leuchte wird verkauft mit",
                    Line2 = "einem Leuchtmittel der Energie-",
                    Line3 = "klasse:"
                },
                LedLampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Die LED-Lampen können in der",
                    Line2 = "Leuchte nicht ausgetauscht",
                    Line3 = "werden."
                }
            };
        }

        /// <summary>
        /// Gets the ISO language code.
        /// </summary>
        public string IsoCode => "de";

        /// <summary>
        /// Gets the locale identifier.
        /// </summary>
        public int LocaleId => 1031;

        /// <summary>
        /// Gets the translations which are object of this localisation.
        /// </summary>
        public EecTranslations Translations { get; set; }
    }
}
