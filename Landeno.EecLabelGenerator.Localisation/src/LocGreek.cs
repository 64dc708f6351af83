/*
 * Holds the Greek label wording as six text blocks that the factory creates for key 1032, the
 * value of LocaleId. Translations is null until Translate runs. The factory calls Translate once
 * when this id is first requested and then keeps the object, so IsoCode "el" and the texts are
 * read from the cached instance on later lookups.
 */
using Landeno.EecLabelGenerator.Contract;

namespace Landeno.EecLabelGenerator.Localisation
{
    /// <summary>
    ///     Classe implementation for the Greek localisation.
    /// </summary>
    internal class LocGreek : ILocalisation
    {
        /// <summary>
        /// Takes care of the actual translation.
        /// </summary>
        public void Translate()
        {
            // Each call builds a new EecTranslations and replaces the old one. Wrapping is fixed
            // in the strings, with hyphenated splits such as ενσωματωμέ-/νους and φωτι-/στικού.
            // ContainsLedAndSocket fills six lines, and the other blocks hold four, three, three,
            // three and three, so most blocks here are longer than in the other localisations
            // shown.
            Translations = new EecTranslations
            {
                CompatibleWithBulbs = new EecTextBlock
                {
                    Line1 = "Το φωτιστικό αυτό",
                    Line2 = "είναι συμβατό με",
                    Line3 = "λαμπτήρες ενεργειακής",
                    Line4 = "τάξης:"
                },
                ContainsLed = new EecTextBlock
                {
                    Line1 = "Το φωτιστικό αυτό",
                    Line2 = "περιέχει ενσωματωμέ-",
                    Line3 = "νους λαμπτήρες LED:"
                },
                ContainsLedAndSocket = new EecTextBlock
                {
                    Line1 = "Το φωτιστικό αυτό",
                    Line2 = "περιέχει ενσωματωμέ-",
                    Line3 = "νoυς λαμπτήρες LED",
                    Line4 = "και έχει υποδοχές για",
                    Line5 = "Λαμπτήρες ενεργειακής",
                    Line6 = "τάξης:"
                },
                LampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Οι λαμπτήρες αυτού του φωτι-",
                    Line2 = "στικού δεν είναι δυνατόν να",
                    Line3 = "αλλαχθούν"
                },
                SoldWithBulb = new EecTextBlock
                {
                    Line1 = "Το φωτιστικό αυτό",
                    Line2 = "πωλείται με λαμπτήρα",
                    Line3 = "ενεργειακής τάξης:"
                },
                LedLampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Οι λαμπτήρες LED αυτού του",
                    Line2 = "φωτιστικού δεν είναι δυνατόν",
                    Line3 = "να αλλαχθούν."
                }
            };
        }

        /// <summary>
        /// Gets the ISO language code.
        /// </summary>
        public string IsoCode => "el";

        /// <summary>
        /// Gets the locale identifier.
        /// </summary>
        public int LocaleId => 1032;

        /// <summary>
        /// Gets the translations which are object of this localisation.
        /// </summary>
        public EecTranslations Translations { get; set; }
    }
}
