/*
 * Supplies the Italian label wording as six text blocks that the factory builds for key 1040, the
 * value LocaleId returns. Translate must run before Translations is set; the factory calls it once
 * and then caches the instance. IsoCode "it" is read from that cached object by LangIdToIsoCode.
 */
using Landeno.EecLabelGenerator.Contract;

namespace Landeno.EecLabelGenerator.Localisation
{
    /// <summary>
    ///     Classe implementation for the Italian localisation.
    /// </summary>
    internal class LocItalian : ILocalisation
    {
        /// <summary>
        /// Takes care of the actual translation.
        /// </summary>
        public void Translate()
        {
            // Replaces Translations with a newly built set on every call. Breaks are fixed by
            // hand, and words are hyphenated where they cross a line (lam-/padine, ener-/getiche,
            // at-/tacchi). The blocks hold four, three, five, two, three and two lines, so no
            // block goes beyond Line5.
            Translations = new EecTranslations
            {
                CompatibleWithBulbs = new EecTextBlock
                {
                    Line1 = "Questo dispositivo è ",
                    Line2 = "compatibile con lam-",
                    Line3 = "padine di classi ener-",
                    Line4 = "getiche:"
                },
                ContainsLed = new EecTextBlock
                {
                    Line1 = "Questo dispositivo è",
                    Line2 = "munito di lampade a",
                    Line3 = "LED integrate."
                },
                ContainsLedAndSocket = new EecTextBlock
                {
                    Line1 = "Questo dispositivo è",
                    Line2 = "munito di lampade a",
                    Line3 = "LED integrate e di at-",
                    Line4 = "tacchi per lampadine di ",
                    Line5 = "classi energetiche:"
                },
                LampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Le lampade di questo dispositivo",
                    Line2 = "non sono sostituibili."
                },
                SoldWithBulb = new EecTextBlock
                {
                    Line1 = "Il dispositivo è venduto con",
                    Line2 = "una lampadina di classe",
                    Line3 = "energetica:"
                },
                LedLampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Le lampade a LED di questo",
                    Line2 = "dispositivo non sono sostituibili."
                }
            };
        }

        /// <summary>
        /// Gets the ISO language code.
        /// </summary>
        public string IsoCode => "it";

        /// <summary>
        /// Gets the locale identifier.
        /// </summary>
        public int LocaleId => 1040;

        /// <summary>
        /// Gets the translations which are object of this localisation.
        /// </summary>
        public EecTranslations Translations { get; set; }
    }
}
