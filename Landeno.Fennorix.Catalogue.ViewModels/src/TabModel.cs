/*
 * Describes one navigation tab: its label, icon path, the view model it shows and an optional
 * callback. Its two flags raise change notifications, so bound views restyle the tab when it is
 * activated or marked top level.
 */
using System;
using Caliburn.Micro;

namespace Landeno.Fennorix.Catalogue.ViewModels
{
    public class TabModel : PropertyChangedBase
    {
        private bool _isActivated;
        private bool _isTopLevel;

        public PropertyChangedBase ViewModel { get; set; }
        public string DisplayName { get; set; }
        /// <summary>
        /// The shell invokes this each time the tab is selected; null means no extra action.
        /// </summary>
        public Action Predicate { get; set; }
        public string TabImageUrl { get; set; }

        public bool IsActivated
        {
            get { return _isActivated; }
            set
            {
                _isActivated = value;
                NotifyOfPropertyChange(() => IsActivated);
            }
        }

        public bool IsTopLevel
        {
            get { return _isTopLevel; }
            set
            {
                _isTopLevel = value;
                NotifyOfPropertyChange(()=> IsTopLevel);
            }
        }
    }
}
