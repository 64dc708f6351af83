/*
 * Provides the Serbian wording, in Cyrillic script, for the energy-label text blocks behind
 * ILocalisation, under the code "sr". Translate fills Translations and must run before the text is
 * used.
 */
using Landeno.EecLabelGenerator.Contract;

namespace Landeno.EecLabelGenerator.Localisation
{
    /// <summary>
    /// The class is public, so code outside this assembly can create it directly.
    /// </summary>
    public class LocSerbian : ILocalisation
    {
        /// <summary>
        /// Each call replaces Translations with a newly built object holding all six blocks.
        /// </summary>
        public void Translate()
        {
            // Lines are given top to bottom. ContainsLed and the two cannot-be-changed blocks use
            // two lines each, and any lines they do not set keep their defaults.
            Translations = new EecTranslations
            {
                CompatibleWithBulbs = new EecTextBlock
                {
                    Line1 = "Oва светиљка jе",
                    Line2 = "компатибилна са",
                    Line3 = "сиjалицама",
                    Line4 = "енергетских класа:"
                },
                ContainsLed = new EecTextBlock
                {
                    Line1 = "Ова светиљка садржи",
                    Line2 = "уграђене LED сиjалице."
                },
                ContainsLedAndSocket = new EecTextBlock
                {
                    Line1 = "Ова светиљка садржи",
                    Line2 = "уграђене LED сиjалице",
                    Line3 = "и има носаче за",
                    Line4 = "сиjалице енергетских",
                    Line5 = "класа:"
                },
                LampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Сиjалице у светиљци се не",
                    Line2 = "могу заменити."
                },
                SoldWithBulb = new EecTextBlock
                {
                    Line1 = "Светиљка се продаje са сиjалицом",
                    Line2 = "енергетске класе:"
                },
                LedLampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "LED сиjалице у светиљци се не",
                    Line2 = "могу заменити."
                }
            };
            
        }

        public string IsoCode => "sr";
        /// <summary>
        /// A fixed constant, kept by hand next to IsoCode.
        /// </summary>
        public int LocaleId => 2074;

        public EecTranslations Translations { get; set; }
    }
}
