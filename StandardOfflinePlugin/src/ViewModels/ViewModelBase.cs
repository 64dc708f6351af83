/*
 * Base for view models. It raises PropertyChanged for a named property and carries a
 * LoadingToggled callback that derived classes invoke.
 */
using System;
using System.ComponentModel;

namespace StandardOfflinePlugin.ViewModels
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Public field, not an event, so any holder can replace or invoke it.
        /// </summary>
        public Action LoadingToggled;
    }
}
