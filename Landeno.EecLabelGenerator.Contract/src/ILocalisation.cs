/*
 * Contract for one locale, identified by an ISO code and a numeric id, that holds its
 * translations.
 */
namespace Landeno.EecLabelGenerator.Contract
{
    public interface ILocalisation
    {
        string IsoCode { get; }
        int LocaleId { get; }
        EecTranslations Translations { get; set; }

        void Translate();
    }
}
