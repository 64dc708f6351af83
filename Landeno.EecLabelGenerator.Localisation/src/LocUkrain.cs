/*
 * Provides the Ukrainian wording for the energy-label text blocks behind ILocalisation, under the
 * code "ua". The text becomes available through Translations once Translate has run. The two
 * identifiers are constants.
 */
using Landeno.EecLabelGenerator.Contract;

namespace Landeno.EecLabelGenerator.Localisation
{
    internal class LocUkrain : ILocalisation
    {
        /// <summary>
        /// Each call replaces Translations with a freshly built object rather than editing the
        /// existing one.
        /// </summary>
        public void Translate()
        {
            // Lines are listed top to bottom. ContainsLedAndSocket uses four lines here, so its
            // Line5 keeps its default value, unlike the five-line versions in several other
            // languages.
            Translations = new EecTranslations
            {
                CompatibleWithBulbs = new EecTextBlock
                {
                    Line1 = "Цей свiтильник",
                    Line2 = "сумiсний з лампами",
                    Line3 = "таких класiв",
                    Line4 = " енергоефективностi:"
                },
                ContainsLed = new EecTextBlock
                {
                    Line1 = "Цей свiтильник",
                    Line2 = "має вбудованi",
                    Line3 = "LED лампи."
                },
                ContainsLedAndSocket = new EecTextBlock
                {
                    Line1 = "Цей свiтильник",
                    Line2 = "має невiдокремлюванi",
                    Line3 = "LED лампи та патрони",
                    Line4 = "для ламп таких класiв:"
                },
                LampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Цей свiтильник має",
                    Line2 = "невiдокремлюванi LED лампи."
                },
                SoldWithBulb = new EecTextBlock
                {
                    Line1 = "Свiтильник продається з",
                    Line2 = "лампою такого класу",
                    Line3 = "енергоефективностi:"
                },
                LedLampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "LED лампи в свiтильнику",
                    Line2 = "замiнити неможливо."
                }
            };
                      
        }

        public string IsoCode => "ua";
        /// <summary>
        /// This value is set by hand and is not tied in code to IsoCode.
        /// </summary>
        public int LocaleId => 1058;

        public EecTranslations Translations { get; set; }
    }
}
