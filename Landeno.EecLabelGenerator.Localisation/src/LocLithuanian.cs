/*
 * Provides the Lithuanian wording for the energy-label text blocks through the ILocalisation
 * members. Only Translate fills Translations, so it must run before the text is read. IsoCode and
 * LocaleId are constants and can be read at any time.
 */
using Landeno.EecLabelGenerator.Contract;

namespace Landeno.EecLabelGenerator.Localisation
{
    internal class LocLithuanian : ILocalisation
    {
        /// <summary>
        /// Each call builds a new EecTranslations and replaces the previous one. A reference taken
        /// earlier still points to the text it had before.
        /// </summary>
        public void Translate()
        {
            // Each block is split into numbered lines in reading order. A line ending in a hyphen,
            // such as "ener-", continues its word on the next line. Lines that are not set keep
            // their default value.
            Translations = new EecTranslations
            {
                CompatibleWithBulbs = new EecTextBlock
                {
                    Line1 = "Šviestuvą galima",
                    Line2 = "naudoti su šių ener-",
                    Line3 = "gijos klasių lemputė-",
                    Line4 = "mis:"
                },
                ContainsLed = new EecTextBlock
                {
                    Line1 = "Šviestuve sumontuotos",
                    Line2 = "šviesos diodų lempos."
                },
                ContainsLedAndSocket = new EecTextBlock
                {
                    Line1 = "Šviestuve sumontuotos",
                    Line2 = "šviesos diodų lempos,",
                    Line3 = "taip pat yra lizdai šių",
                    Line4 = "energijos klasių",
                    Line5 = "lemputėms:"
                },
                LampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Šviestuvo lempų pakeisti nega-",
                    Line2 = "lima."
                },
                SoldWithBulb = new EecTextBlock
                {
                    Line1 = "Šviestuvas parduodamas su",
                    Line2 = "lempute, kurios energijos",
                    Line3 = "klasė yra:"
                },
                LedLampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Šviestuvo šviesos diodų lempų",
                    Line2 = "pakeisti negalima."
                }
            };
        }

        public string IsoCode => "lt";
        /// <summary>
        /// Set by hand beside IsoCode, with nothing here that derives one from the other, so a
        /// change to either has to be made on its own.
        /// </summary>
        public int LocaleId => 1063;

        public EecTranslations Translations { get; set; }
    }
}
