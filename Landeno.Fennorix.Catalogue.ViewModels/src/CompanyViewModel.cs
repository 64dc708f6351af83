/*
 * An empty view model that raises property change notifications through its base.
 */
using Caliburn.Micro;

namespace Landeno.Fennorix.Catalogue.ViewModels
{
    public class CompanyViewModel : PropertyChangedBase
    {
    }
}
