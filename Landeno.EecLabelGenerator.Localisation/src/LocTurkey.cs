/*
 * Provides the Turkish wording for the energy-label text blocks through ILocalisation, under the
 * code "tr". Translations holds this text only after Translate has been called. IsoCode and
 * LocaleId are constants.
 */
using Landeno.EecLabelGenerator.Contract;

namespace Landeno.EecLabelGenerator.Localisation
{
    internal class LocTurkey : ILocalisation
    {
        /// <summary>
        /// A complete new set of six blocks is created and assigned on each call, replacing the
        /// previous set.
        /// </summary>
        public void Translate()
        {
            // Lines are in reading order. The compatibility, socket and sold-with-bulb blocks end
            // with a colon, and the other three end with a full stop.
            Translations = new EecTranslations
            {
                CompatibleWithBulbs = new EecTextBlock
                {
                    Line1 = "Bu armatür şu enerji",
                    Line2 = "sınıfı ampuller ile",
                    Line3 = "uyumludur:"
                },
                ContainsLed = new EecTextBlock
                {
                    Line1 = "Bu armatür dahili",
                    Line2 = "LED lambalar içerir."
                },
                ContainsLedAndSocket = new EecTextBlock
                {
                    Line1 = "Bu armatür dahili LED",
                    Line2 = "lambalar içerir ve",
                    Line3 = "armatürde şu enerji",
                    Line4 = "sınıflarına ait ampuller",
                    Line5 = "için duy bulunur:"
                },
                LampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Armatürdeki lambalar",
                    Line2 = "değiştirilemez."
                },
                SoldWithBulb = new EecTextBlock
                {
                    Line1 = "Bu armatür şu enerji",
                    Line2 = "sınıfı ampul ile",
                    Line3 = "birlikte satılır:"
                },
                LedLampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Armatürdeki LED lambalar",
                    Line2 = "değiştirilemez."
                }
            };
        }

        public string IsoCode => "tr";
        /// <summary>
        /// A fixed identifier, kept beside IsoCode. This class neither derives nor checks either
        /// value.
        /// </summary>
        public int LocaleId => 1055;

        public EecTranslations Translations { get; set; }
    }
}
