/*
 * Maps numeric language ids to translation sets and ISO codes, and lists the ids it supports.
 */
using System.Collections.Generic;

namespace Landeno.EecLabelGenerator.Contract
{
    public interface ILocalisationFactory
    {
        IEnumerable<int> GetSupportedLanguages();
        EecTranslations GetById(int langId);
        string LangIdToIsoCode(int langId);
    }
}
