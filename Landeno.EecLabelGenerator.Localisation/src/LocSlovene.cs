/*
 * Provides the Slovene wording for the energy-label text blocks behind ILocalisation, under the
 * code "sl". Translations holds this text only after Translate has run. IsoCode and LocaleId are
 * constants.
 */
using Landeno.EecLabelGenerator.Contract;

namespace Landeno.EecLabelGenerator.Localisation
{
    internal class LocSlovene : ILocalisation
    {
        /// <summary>
        /// Each call replaces Translations with a freshly built object.
        /// </summary>
        public void Translate()
        {
            // Lines run top to bottom. CompatibleWithBulbs fits into three lines and
            // ContainsLedAndSocket into four, so their remaining lines keep their default values.
            Translations = new EecTranslations
            {
                CompatibleWithBulbs = new EecTextBlock
                {
                    Line1 = "Ta svetilka je združljiva ",
                    Line2 = "s sijalkami naslednjih",
                    Line3 = "energijskih razredov:"
                },
                ContainsLed = new EecTextBlock
                {
                    Line1 = "Ta svetilka ima",
                    Line2 = "vgrajene LED-sijalke."
                },
                ContainsLedAndSocket = new EecTextBlock
                {
                    Line1 = "Ta svetilka ima vgrajene",
                    Line2 = "LED-sijalke in ima",
                    Line3 = "priključke za sijalke",
                    Line4 = "energijskih razredov:"
                },
                LampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Sijalk v svetilki ni mogoče",
                    Line2 = "zamenjati."
                },
                SoldWithBulb = new EecTextBlock
                {
                    Line1 = "Ta svetilka se prodaja s sijalko",
                    Line2 = "energijskega razreda:"
                },
                LedLampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "LED-sijalk v svetilki ni mogoče",
                    Line2 = "zamenjati."
                }
            };
                      
        }

        public string IsoCode => "sl";
        /// <summary>
        /// A fixed constant, kept separately from IsoCode.
        /// </summary>
        public int LocaleId => 1060;

        public EecTranslations Translations { get; set; }
    }
}
