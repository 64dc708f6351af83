/*
 * Provides the Maltese wording for the energy-label text blocks behind the ILocalisation members,
 * under the code "mt". Until Translate has run, only the constant IsoCode and LocaleId give useful
 * values.
 */
using Landeno.EecLabelGenerator.Contract;

namespace Landeno.EecLabelGenerator.Localisation
{
    internal class LocMaltese : ILocalisation
    {
        /// <summary>
        /// Each call replaces Translations with a newly built object instead of editing the one
        /// already there, so the property always refers to one whole set of six blocks.
        /// </summary>
        public void Translate()
        {
            // The lines of each block are listed top to bottom. The two cannot-be-changed blocks
            // and ContainsLed end with a full stop. The other three blocks end with a colon, so
            // any text placed after the block follows directly.
            Translations = new EecTranslations
            {
                CompatibleWithBulbs = new EecTextBlock
                {
                    Line1 = "Din l-unità tat-tidwil",
                    Line2 = "hija kumpatibbli ",
                    Line3 = "mal-bozoz tal-klassijiet",
                    Line4 = "tal-enerġija:"
                },
                ContainsLed = new EecTextBlock
                {
                    Line1 = "Din l-unità tat-tidwil",
                    Line2 = "tinkludi bozoz LED",
                    Line3 = "integrati."
                },
                ContainsLedAndSocket = new EecTextBlock
                {
                    Line1 = "Din l-unità tat-tidwil",
                    Line2 = "tinkludi bozoz LED",
                    Line3 = "integrati u għandha",
                    Line4 = "sokits għall-bozoz",
                    Line5 = "tal-klassijiet tal-enerġija:"
                },
                LampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Il-bozoz f’din l-unità tat-tidwil ma",
                    Line2 = "jistgħux jinbidlu."
                },
                SoldWithBulb = new EecTextBlock
                {
                    Line1 = "Din l-unità tat-tidwil",
                    Line2 = "tinbiegħ b’bozza",
                    Line3 = "tal-klassi tal-enerġija:"
                },
                LedLampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Il-bozoz LED f’din l-unità tat-tidwil",
                    Line2 = "ma jistgħux jinbidlu."
                }
            };
                       
        }

        public string IsoCode => "mt";
        /// <summary>
        /// This value is a fixed constant, kept separate from IsoCode and not worked out from it.
        /// </summary>
        public int LocaleId => 1082;
        public EecTranslations Translations { get; set; }
    }
}
