/*
 * Holds the Finnish label wording as six text blocks that the factory creates for key 1035, which
 * is also LocaleId. The factory calls Translate once, caches the object, and returns its
 * Translations on each later GetById call. Until Translate runs, Translations is null. IsoCode is
 * the constant "fi".
 */
using Landeno.EecLabelGenerator.Contract;

namespace Landeno.EecLabelGenerator.Localisation
{
    /// <summary>
    ///     Classe implementation for the Finnish localisation.
    /// </summary>
    internal class LocFinnish : ILocalisation
    {
        /// <summary>
        /// Takes care of the actual translation.
        /// </summary>
        public void Translate()
        {
            // Assigns a fresh EecTranslations on each call, so the earlier set is replaced rather
            // than merged. The lines are wrapped by hand. CompatibleWithBulbs uses five lines and
            // ContainsLedAndSocket six, the most in this file, while ContainsLed,
            // LampCannotBeChanged, SoldWithBulb and LedLampCannotBeChanged use two each.
            Translations = new EecTranslations
            {
                CompatibleWithBulbs = new EecTextBlock
                {
                    Line1 = "Valaisimessa",
                    Line2 = "voidaan käyttää",
                    Line3 = "seuraaviin",
                    Line4 = "energialuokkiin",
                    Line5 = "kuuluvia lamppuja:"
                },
                ContainsLed = new EecTextBlock
                {
                    Line1 = "Valaisin sisältää",
                    Line2 = "kiinteitä ledilamppuja."


                },
                ContainsLedAndSocket = new EecTextBlock
                {
                    Line1 = "Valaisin sisältää",
                    Line2 = "kiinteitä ledilamppuja ja",
                    Line3 = "siinä on istukat",
                    Line4 = "seuraaviin",
                    Line5 = "energialuokkiin",
                    Line6 = "kuuluville lampuille:"
                },
                LampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Valaisimen lamppuja ei voi",
                    Line2 = "vaihtaa."
                },
                SoldWithBulb = new EecTextBlock
                {
                    Line1 = "Valaisimen mukana toimitettavan",
                    Line2 = "lampun energialuokka:"
                },
                LedLampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Valaisimen ledilamppuja ei voi",
                    Line2 = "vaihtaa."
                }
            };
        }

        /// <summary>
        /// Gets the ISO language code.
        /// </summary>
        public string IsoCode => "fi";

        /// <summary>
        /// Gets the locale identifier.
        /// </summary>
        public int LocaleId => 1035;

        /// <summary>
        /// Gets the translations which are object of this localisation.
        /// </summary>
        public EecTranslations Translations { get; set; }
    }
}
