/*
 * Provides the Romanian wording for the energy-label text blocks through ILocalisation, under the
 * code "ro". Translations is filled only when Translate runs, so callers have to call it first.
 * IsoCode and LocaleId are plain constants.
 */
using Landeno.EecLabelGenerator.Contract;

namespace Landeno.EecLabelGenerator.Localisation
{
    internal class LocRomanian : ILocalisation
    {
        /// <summary>
        /// Each call builds a complete new set of six blocks and assigns it in one step. A reader
        /// of Translations therefore sees either the old set or the new one, never a mix of the
        /// two.
        /// </summary>
        public void Translate()
        {
            // Lines are listed in reading order. ContainsLedAndSocket fills all five of its lines
            // and ends with a colon, as do CompatibleWithBulbs and SoldWithBulb.
            Translations = new EecTranslations
            {
                CompatibleWithBulbs = new EecTextBlock
                {
                    Line1 = "Acest corp de iluminat",
                    Line2 = "este compatibil cu",
                    Line3 = "becurile din clasele",
                    Line4 = "energetice:"
                },
                ContainsLed = new EecTextBlock
                {
                    Line1 = "Acest corp de iluminat",
                    Line2 = "este prevăzut cu lămpi",
                    Line3 = "cu leduri integrate."
                },
                ContainsLedAndSocket = new EecTextBlock
                {
                    Line1 = "Acest corp de iluminat",
                    Line2 = "este prevăzut cu lămpi",
                    Line3 = "cu leduri integrate şi cu",
                    Line4 = "dulii pentru becuri din",
                    Line5 = "clasele energetice:"
                },
                LampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Lămpile din acest corp de",
                    Line2 = "iluminat nu pot fi schimbate."
                },
                SoldWithBulb = new EecTextBlock
                {
                    Line1 = "Acest corp de iluminat este",
                    Line2 = "vândut cu un bec din",
                    Line3 = "clasa energetică:"
                },
                LedLampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Lămpile cu leduri din acest corp",
                    Line2 = "de iluminat nu pot fi schimbate."
                }
            };
        }

        public string IsoCode => "ro";
        /// <summary>
        /// This is a fixed identifier kept beside IsoCode. Neither one is computed from the other.
        /// </summary>
        public int LocaleId => 1048;
        public EecTranslations Translations { get; set; }
    }
}
