/*
 * Provides the Hungarian label texts for factory key 1038, equal to LocaleId, in six hand-wrapped
 * blocks. The factory constructs the object, calls Translate once and caches it, then returns the
 * cached Translations and IsoCode "hu" on later requests. Before Translate runs, Translations is
 * null, so a caller has no texts to read.
 */
using Landeno.EecLabelGenerator.Contract;

namespace Landeno.EecLabelGenerator.Localisation
{
    /// <summary>
    ///     Classe implementation for the Hungarian localisation.
    /// </summary>
    internal class LocHungarian : ILocalisation
    {
        /// <summary>
        /// Takes care of the actual translation.
        /// </summary>
        public void Translate()
        {
            // Assigns a complete new set on each call, discarding the previous one. Line breaks
            // are written into the strings, and one word is hyphenated across lines (követ-/kező).
            // ContainsLedAndSocket runs to six lines, while the other blocks hold three, three,
            // two, two and two, so each of those ends by Line3.
            Translations = new EecTranslations
            {
                CompatibleWithBulbs = new EecTextBlock
                {
                    Line1 = "A lámpatest a követ-",
                    Line2 = "kező energiaosztályú",
                    Line3 = "égőkkel tud működni:"
                },
                ContainsLed = new EecTextBlock
                {
                    Line1 = "A lámpatest beépített",
                    Line2 = "LED-lámpákat",
                    Line3 = "tartalmaz."
                },
                ContainsLedAndSocket = new EecTextBlock
                {
                    Line1 = "A lámpatest beépített",
                    Line2 = "LED-lámpákat tartalmaz,",
                    Line3 = "és a következő ",
                    Line4 = "energiaosztályú",
                    Line5 = "égőknek van benne",
                    Line6 = "foglalat:"
                },
                LampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "A lámpák nem cserélhetők a",
                    Line2 = "lámpatestben."
                },
                SoldWithBulb = new EecTextBlock
                {
                    Line1 = "A lámpatesttel együtt eladott",
                    Line2 = "égő energiaosztálya:"
                },
                LedLampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "A LED lámpák nem cserélhetők",
                    Line2 = "a lámpatestben."
                }
            };
        }

        /// <summary>
        /// Gets the ISO language code.
        /// </summary>
        public string IsoCode => "hu";

        /// <summary>
        /// Gets the locale identifier.
        /// </summary>
        public int LocaleId => 1038;

        /// <summary>
        /// Gets the translations which are object of this localisation.
        /// </summary>
        public EecTranslations Translations { get; set; }
    }
}
