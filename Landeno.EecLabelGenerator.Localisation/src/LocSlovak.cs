/*
 * Provides the Slovak wording for the energy-label text blocks through ILocalisation, under the
 * code "sk". The wording becomes available only after Translate has assigned Translations. The two
 * identifiers are constants.
 */
using Landeno.EecLabelGenerator.Contract;

namespace Landeno.EecLabelGenerator.Localisation
{
    internal class LocSlovak : ILocalisation
    {
        /// <summary>
        /// A new EecTranslations is created and assigned on every call. The object held before is
        /// not changed.
        /// </summary>
        public void Translate()
        {
            // Each block's lines are in display order. "energetic-" ends in a hyphen, so its word
            // carries on at the start of the next line, "kých". Unused higher lines are left
            // unset.
            Translations = new EecTranslations
            {
                CompatibleWithBulbs = new EecTextBlock
                {
                    Line1 = "Toto svietidlo je ",
                    Line2 = "kompatibilné so",
                    Line3 = "žiarovkami energetic-",
                    Line4 = "kých tried:"
                },
                ContainsLed = new EecTextBlock
                {
                    Line1 = "Toto svietidlo obsahuje",
                    Line2 = "zabudované svetelné",
                    Line3 = "zdroje LED."
                },
                ContainsLedAndSocket = new EecTextBlock
                {
                    Line1 = "Toto svietidlo obsahuje",
                    Line2 = "zabudované svetelné ",
                    Line3 = "zdroje LED a má",
                    Line4 = "objímky pre žiarovky",
                    Line5 = "energetických tried:"
                },
                LampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Svetelné zdroje v svietidle sa",
                    Line2 = "nedajú vymeniť."
                },
                SoldWithBulb = new EecTextBlock
                {
                    Line1 = "Toto svietidlo sa predáva so ",
                    Line2 = "žiarovkou energetickej",
                    Line3 = "triedy:"
                },
                LedLampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Svetelné zdroje LED v svietidle",
                    Line2 = "sa nedajú vymeniť."
                }
            };
            
        }

        public string IsoCode => "sk";
        /// <summary>
        /// A fixed value paired with IsoCode. This class never computes or checks either one.
        /// </summary>
        public int LocaleId => 1051;

        public EecTranslations Translations { get; set; }
    }
}
