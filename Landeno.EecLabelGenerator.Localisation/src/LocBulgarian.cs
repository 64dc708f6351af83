/*
 * Supplies the Bulgarian wording for the energy label as six fixed text blocks. The factory
 * creates this class for key 1026, calls Translate once, then keeps the instance and reads
 * Translations and IsoCode from it. Translations stays null until Translate has run, so it has no
 * texts to give before that call. IsoCode and LocaleId are constants, and LocaleId equals the key
 * the factory registers this class under.
 */
using Landeno.EecLabelGenerator.Contract;

namespace Landeno.EecLabelGenerator.Localisation
{
    /// <summary>
    ///     Classe implementation for the Bulgarian localisation.
    /// </summary>
    internal class LocBulgarian : ILocalisation
    {
        /// <summary>
        /// Takes care of the actual translation.
        /// </summary>
        public void Translate()
        {
            // Builds a fresh EecTranslations and replaces any earlier one, so a second call only
            // swaps in an equal new object. Line breaks are fixed by hand rather than computed,
            // with a long word split by a trailing hyphen (свето-/диодни). The blocks hold four,
            // four, five, two, three and three lines in the order written, and lines a block does
            // not set are left untouched.
            Translations = new EecTranslations
            {
                CompatibleWithBulbs = new EecTextBlock
                {
                    Line1 = "Това осветително",
                    Line2 = "тяло е съвместимо с",
                    Line3 = "крушките от",
                    Line4 = "енергийни класове:"
                },
                ContainsLed = new EecTextBlock
                {
                    Line1 = "Това осветително",
                    Line2 = "тяло съдържа",
                    Line3 = "вградени свето-",
                    Line4 = "диодни лампи."
                },
                ContainsLedAndSocket = new EecTextBlock
                {
                    Line1 = "Това осветително тяло",
                    Line2 = "съдържа вградени",
                    Line3 = "светодиодни лампи и",
                    Line4 = "е с фасунги за крушки",
                    Line5 = "от енергийни класове:"
                },
                LampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Лампите в осветителното тяло",
                    Line2 = "не могат да бъдат сменяни."
                },
                SoldWithBulb = new EecTextBlock
                {
                    Line1 = "Това осветително тяло",
                    Line2 = "се продава с крушка от",
                    Line3 = "енергиен клас:"
                },
                LedLampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Светодиодните лампи в осве-",
                    Line2 = "тителното тяло не могат да",
                    Line3 = "бъдат сменяни."
                }
            };
        }

        /// <summary>
        /// Gets the ISO language code.
        /// </summary>
        public string IsoCode => "bg";

        /// <summary>
        /// Gets the locale identifier.
        /// </summary>
        public int LocaleId => 1026;

        /// <summary>
        /// Gets the translations which are object of this localisation.
        /// </summary>
        public EecTranslations Translations { get; set; }
    }
}
