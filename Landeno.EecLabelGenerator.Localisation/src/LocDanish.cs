/*
 * Provides the Danish label wording in six text blocks for the factory key 1030, which matches
 * LocaleId. Translate must run before Translations holds anything; the factory does this once,
 * when GetById first asks for this id, and then keeps the object in its cache. IsoCode returns
 * "da" and LocaleId 1030, each as a constant expression.
 */
using Landeno.EecLabelGenerator.Contract;

namespace Landeno.EecLabelGenerator.Localisation
{
    /// <summary>
    ///     Classe implementation for the Danish localisation.
    /// </summary>
    internal class LocDanish : ILocalisation
    {
        /// <summary>
        /// Takes care of the actual translation.
        /// </summary>
        public void Translate()
        {
            // Replaces Translations with a newly built set on every call. The wording is split
            // into lines by hand, with diodelys- hyphenated across two lines in two blocks. The
            // blocks hold three, three, four, two, two and two lines, so no block here reaches
            // Line5. Lines left unassigned keep whatever EecTextBlock starts them with.
            Translations = new EecTranslations
            {
                CompatibleWithBulbs = new EecTextBlock
                {
                    Line1 = "I dette lysarmatur kan",
                    Line2 = "anvendes lyskilder i",
                    Line3 = "energiklasse:"
                },
                ContainsLed = new EecTextBlock
                {
                    Line1 = "Dette lysarmatur har",
                    Line2 = "indbyggede diodelys-",
                    Line3 = "kilder"
                },
                ContainsLedAndSocket = new EecTextBlock
                {
                    Line1 = "Dette lysarmatur har",
                    Line2 = "indbyggede diodelys-",
                    Line3 = "kilder og fatninger til",
                    Line4 = "lyskilder i energiklasse:"
                },
                LampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Lysarmaturets lyskilder kan ikke",
                    Line2 = "udskiftes"
                },
                SoldWithBulb = new EecTextBlock
                {
                    Line1 = "Dette lysarmatur sælges med en ",
                    Line2 = "lyskilde i energiklasse:"
                },
                LedLampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Lysarmaturets diodelyskilder",
                    Line2 = "kan ikke udskiftes"
                }
            };
        }

        /// <summary>
        /// Gets the ISO language code.
        /// </summary>
        public string IsoCode => "da";

        /// <summary>
        /// Gets the locale identifier.
        /// </summary>
        public int LocaleId => 1030;

        /// <summary>
        /// Gets the translations which are object of this localisation.
        /// </summary>
        public EecTranslations Translations { get; set; }
    }
}
