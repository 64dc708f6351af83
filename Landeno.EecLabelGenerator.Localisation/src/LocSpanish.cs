/*
 * Provides the Spanish wording for the energy-label text blocks through ILocalisation, under the
 * code "es". Translate must be called before Translations is read, since it is the only member
 * here that assigns it.
 */
using Landeno.EecLabelGenerator.Contract;

namespace Landeno.EecLabelGenerator.Localisation
{
    internal class LocSpanish : ILocalisation
    {
        /// <summary>
        /// Every call builds and assigns a whole new EecTranslations instead of changing the
        /// current one.
        /// </summary>
        public void Translate()
        {
            // Lines are given in reading order. Most blocks use between two and five lines.
            Translations = new EecTranslations
            {
                CompatibleWithBulbs = new EecTextBlock
                {
                    Line1 = "Esta luminaria es ",
                    Line2 = "compatible con",
                    Line3 = "bombillas de las clases",
                    Line4 = "energéticas:"
                },
                ContainsLed = new EecTextBlock
                {
                    Line1 = "Esta luminaria lleva",
                    Line2 = "lámparas LED",
                    Line3 = "incorporadas."
                },
                ContainsLedAndSocket = new EecTextBlock
                {
                    Line1 = "Esta luminaria lleva",
                    Line2 = "lámparas LED",
                    Line3 = "incorporadas y contiene",
                    Line4 = "zócalos para bombillas",
                    Line5 = "de las clases",
                    Line6 = "energéticas:"
                },
                LampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Las lámparas de esta luminaria",
                    Line2 = "no son recambiables."
                },
                SoldWithBulb = new EecTextBlock
                {
                    Line1 = "Esta luminaria se vende con una",
                    Line2 = "bombilla de la clase",
                    Line3 = "energética:"
                },
                LedLampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Las lámparas LED de esta",
                    Line2 = "luminaria no son recambiables."
                }
            };
        }

        public string IsoCode => "es";
        /// <summary>
        /// A fixed constant, kept beside IsoCode. Neither value is derived from the other.
        /// </summary>
        public int LocaleId => 1034;

        public EecTranslations Translations { get; set; }
    }
}
