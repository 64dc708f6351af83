using System.Windows.Controls;
using System.Windows.Input;
using Landeno.Fennorix.Catalogue.ViewModels;

namespace Landeno.Fennorix.Catalogue.Views
{
    public partial class TechnicalSearchView
    {
        /// <summary>
        /// Typing in the family or article number box searches (at once on Return).
        /// </summary>
        private void TextBoxKeyUp(object sender, KeyEventArgs e)
        {
            ((TechnicalSearchViewModel)DataContext).TextboxKeyPressed(e);
        }

        /// <summary>
        /// The selected article's picture, LDC and description are shown.
        /// </summary>
        private void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((TechnicalSearchViewModel)DataContext).ArticleSelectionChanged(e);
        }
    }
}
