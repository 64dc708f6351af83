/*
 * Provides the Portuguese wording for the energy-label text blocks behind ILocalisation, under the
 * code "pt". Translate has to run before Translations holds anything built here. The two
 * identifiers are constants that can be read at any time.
 */
using Landeno.EecLabelGenerator.Contract;

namespace Landeno.EecLabelGenerator.Localisation
{
    internal class LocPortuguese : ILocalisation
    {
        /// <summary>
        /// Every call replaces Translations as a whole with a newly built object.
        /// </summary>
        public void Translate()
        {
            // Each block's lines run top to bottom. CompatibleWithBulbs uses three lines and
            // ContainsLedAndSocket uses four, fewer than some other languages, so lines beyond
            // those stay unset.
            Translations = new EecTranslations
            {
                CompatibleWithBulbs = new EecTextBlock
                {
                    Line1 = "Candeeiro compatível",
                    Line2 = "com lâmpadas das",
                    Line3 = "classes energéticas:"
                },
                ContainsLed = new EecTextBlock
                {
                    Line1 = "Incorpora lâmpadas",
                    Line2 = "LED."
                },
                ContainsLedAndSocket = new EecTextBlock
                {
                    Line1 = "Incorpora lâmpadas LED",
                    Line2 = "e tem suportes para",
                    Line3 = "lâmpadas das classes",
                    Line4 = "energéticas:"
                },
                LampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "As lâmpadas não podem ser",
                    Line2 = "substituídas.",
                    Line3 = "",
                    Line4 = "",
                    Line5 = ""
                },
                SoldWithBulb = new EecTextBlock
                {
                    Line1 = "Inclui uma lâmpada da classe",
                    Line2 = "energética:"
                },
                LedLampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "As lâmpadas LED não podem",
                    Line2 = "ser substituídas."
                }
            };
        }

        public string IsoCode => "pt";
        /// <summary>
        /// A fixed constant, maintained separately from IsoCode.
        /// </summary>
        public int LocaleId => 2070;
        public EecTranslations Translations { get; set; }
    }
}
