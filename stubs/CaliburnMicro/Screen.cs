// Stands in for Caliburn.Micro 3's Screen as Landeno.Fennorix.Catalogue and Landeno.Fennorix.Catalogue.ViewModels use it: DisplayName and TryClose, which
// closes the window the WindowManager showed for it.
using System;

namespace Caliburn.Micro
{
    public class Screen : PropertyChangedBase
    {
        private string _displayName;

        /// <summary>Set by the WindowManager when it shows a view for this screen.</summary>
        internal Action<bool?> CloseView;

        public Screen()
        {
            _displayName = GetType().FullName;
        }

        public virtual string DisplayName
        {
            get { return _displayName; }
            set
            {
                _displayName = value;
                NotifyOfPropertyChange();
            }
        }

        public virtual void TryClose(bool? dialogResult = null)
        {
            // Without a view (or conductor) Caliburn.Micro 3 only logs that there is nothing to close.
            CloseView?.Invoke(dialogResult);
        }
    }
}
