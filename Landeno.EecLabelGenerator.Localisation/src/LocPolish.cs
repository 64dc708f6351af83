/*
 * Provides the Polish wording for the energy-label text blocks through ILocalisation, under the
 * code "pl". The text exists only as the six EecTextBlock values that Translate assigns, so
 * Translations must not be read before Translate has run.
 */
using Landeno.EecLabelGenerator.Contract;

namespace Landeno.EecLabelGenerator.Localisation
{
    internal class LocPolish : ILocalisation
    {
        /// <summary>
        /// A new EecTranslations is created on every call, replacing whatever Translations held
        /// before.
        /// </summary>
        public void Translate()
        {
            // Lines are kept in display order. "przystoso-" ends in a hyphen, so its word goes on
            // at the start of the next line, and the blocks leave any higher-numbered lines unset.
            Translations = new EecTranslations
            {
                CompatibleWithBulbs = new EecTextBlock
                {
                    Line1 = "Oprawa jest przystoso-",
                    Line2 = "wana do żarówek o ",
                    Line3 = "klasach",
                    Line4 = "energetycznych:"
                },
                ContainsLed = new EecTextBlock
                {
                    Line1 = "W skład oprawy",
                    Line2 = "wchodzą wbudowane",
                    Line3 = "lampy LED."
                },
                ContainsLedAndSocket = new EecTextBlock
                {
                    Line1 = "W skład oprawy",
                    Line2 = "wchodzą wbudowane",
                    Line3 = "lampy LED i gniazda dla",
                    Line4 = "żarówek o klasach",
                    Line5 = "energetycznych:"
                },
                LampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Nie można wymieniać lamp w",
                    Line2 = "oprawie."
                },
                SoldWithBulb = new EecTextBlock
                {
                    Line1 = "Oprawę sprzedaje się z żarówką",
                    Line2 = "o klasie energetycznej:"
                },
                LedLampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Nie można wymieniać lamp",
                    Line2 = "LED w oprawie."
                }
            };
                       
        }

        public string IsoCode => "pl";
        /// <summary>
        /// This is a fixed value paired with IsoCode. Nothing else in this class reads either of
        /// them.
        /// </summary>
        public int LocaleId => 1045;
        public EecTranslations Translations { get; set; }
    }
}
