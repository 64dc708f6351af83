/*
 * Shows a modal information box with one OK button and lets callers chain reactions to the answer.
 * The constructor displays the box and waits for it to close, so Ok only reads a stored result.
 */
using Landeno.Fennorix.Catalogue.Localisation;
using Landeno.Fennorix.Catalogue.Services.Notify;
using System;
using System.Windows;

namespace Landeno.Fennorix.Catalogue.Notify
{
    internal class InformationMessageBox : IInfoMessage
    {
        #region Fields

        private readonly MessageBoxResult _dialogResult;
        private const MessageBoxImage MessageIcon = MessageBoxImage.Information;
        private const MessageBoxButton MessageButton = MessageBoxButton.OK;
        private const MessageBoxResult DefaultResult = MessageBoxResult.OK;

        #endregion

        #region Constructor

        /// <summary>
        /// The single-argument form uses Configuration.ManufacturerName as the caption.
        /// </summary>
        public InformationMessageBox(string message) : this(message, Configuration.ManufacturerName)
        {
        }

        public InformationMessageBox(string message, string title)
        {
            _dialogResult = MessageBox.Show(message, title, MessageButton, MessageIcon, DefaultResult);
        }

        #endregion

        #region Implementation ICanSayOk

        public IInfoMessage Ok(Action callback)
        {
            // The callback runs only if the stored result is OK; this is returned for chaining.
            if (_dialogResult == MessageBoxResult.OK)
                callback();

            return this;
        }

        #endregion
    }
}
