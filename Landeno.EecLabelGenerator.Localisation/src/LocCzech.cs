/*
 * Holds the Czech label texts in six blocks that the factory builds for key 1029, which is also
 * the value of LocaleId. The factory calls Translate once, caches the instance, and later reads
 * Translations and IsoCode from the cached object. Before Translate runs, Translations is null.
 * The ISO code and locale id are fixed values, so only Translate has work to do.
 */
using Landeno.EecLabelGenerator.Contract;

namespace Landeno.EecLabelGenerator.Localisation
{
    /// <summary>
    ///     Classe implementation for the Czech localisation.
    /// </summary>
    internal class LocCzech : ILocalisation
    {
        /// <summary>
        /// Takes care of the actual translation.
        /// </summary>
        public void Translate()
        {
            // Each call assigns a new EecTranslations, discarding the previous one. Wrapping is
            // fixed in the strings, and words that do not fit are hyphenated at the end of a line
            // (žárov-/kami, energetic-/kých). The line counts per block are three, three, five,
            // two, three and two, so a block can use anywhere from Line1 up to Line5.
            Translations = new EecTranslations
            {
                CompatibleWithBulbs = new EecTextBlock
                {
                    Line1 = "Toto svítidlo je",
                    Line2 = "kompatibilní se žárov-",
                    Line3 = "kami energetické třídy:"
                },
                ContainsLed = new EecTextBlock
                {
                    Line1 = "Toto svítidlo obsahuje",
                    Line2 = "zabudované světelné",
                    Line3 = "zdroje LED."
                },
                ContainsLedAndSocket = new EecTextBlock
                {
                    Line1 = "Toto svítidlo obsahuje",
                    Line2 = "zabudované světelné",
                    Line3 = "zdroje LED a objímky",
                    Line4 = "pro žárovky energetic-",
                    Line5 = "kých tříd:"
                },
                LampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Světelné zdroje v tomto svítidle",
                    Line2 = "nelze vyměnit."
                },
                SoldWithBulb = new EecTextBlock
                {
                    Line1 = "Toto svítidlo se prodává se",
                    Line2 = "žárovkou energetické",
                    Line3 = "třídy:"
                },
                LedLampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Světelné zdroje LED v tomto",
                    Line2 = "svítidle nelze vyměnit."
                }
            };
        }

        /// <summary>
        /// Gets the ISO language code.
        /// </summary>
        public string IsoCode => "cs";

        /// <summary>
        /// Gets the locale identifier.
        /// </summary>
        public int LocaleId => 1029;

        /// <summary>
        /// Gets the translations which are object of this localisation.
        /// </summary>
        public EecTranslations Translations { get; set; }
    }
}
