/*
 * Exposes the active language id and the allowed language ids.
 */
using System.Collections.Generic;

namespace Landeno.Fennorix.Catalogue.Localisation
{
    public interface IInternalisation
    {
        int LanguageId { get; }
        IList<int> AllowedLanguages { get; }
    }
}
