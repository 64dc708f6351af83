/*
 * Provides the Swedish wording for the energy-label text blocks behind ILocalisation, under the
 * code "sv". Translate fills Translations and has to run before the text is used. The identifiers
 * can be read at any time.
 */
using Landeno.EecLabelGenerator.Contract;

namespace Landeno.EecLabelGenerator.Localisation
{
    internal class LocSwedish : ILocalisation
    {
        /// <summary>
        /// Each call replaces Translations with a newly built object that holds all six blocks.
        /// </summary>
        public void Translate()
        {
            // The lines of each block are listed top to bottom. CompatibleWithBulbs and
            // ContainsLedAndSocket both use four or more lines and end with a colon.
            Translations = new EecTranslations
            {
                CompatibleWithBulbs = new EecTextBlock
                {
                    Line1 = "I denna ljusarmatur ",
                    Line2 = "kan lampor i följande",
                    Line3 = "energiklasser",
                    Line4 = "användas:"
                },
                ContainsLed = new EecTextBlock
                {
                    Line1 = "Denna ljusarmatur",
                    Line2 = "har inbyggda",
                    Line3 = "lysdiodlampor."
                },
                ContainsLedAndSocket = new EecTextBlock
                {
                    Line1 = "Denna ljusarmatur har ",
                    Line2 = "inbyggda lysdiodlampor ",
                    Line3 = "och har hållare för",
                    Line4 = "lampor i följande",
                    Line5 = "energiklasser:"
                },
                LampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Lamporna i ljusarmaturen kan",
                    Line2 = "inte bytas ut."
                },
                SoldWithBulb = new EecTextBlock
                {
                    Line1 = "Denna ljusarmatur säljs med",
                    Line2 = "en lampa i energiklass:"
                },
                LedLampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Lysdioderna i armaturen kan",
                    Line2 = "inte bytas ut."
                }
            };
        }

        public string IsoCode => "sv";
        /// <summary>
        /// A fixed constant, set by hand next to IsoCode.
        /// </summary>
        public int LocaleId => 1053;

        public EecTranslations Translations { get; set; }
    }
}
