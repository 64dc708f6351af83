/*
 * Shows a modal warning box with one OK button and lets callers chain reactions to the answer. The
 * box is displayed and closed within the constructor, so Ok only checks the stored result.
 */
using Landeno.Fennorix.Catalogue.Localisation;
using Landeno.Fennorix.Catalogue.Services.Notify;
using System;
using System.Windows;

namespace Landeno.Fennorix.Catalogue.Notify
{
    internal class WarningMessageBox : IWarningMessage
    {
        #region Fields

        private readonly MessageBoxResult _dialogResult;
        private const MessageBoxImage MessageIcon = MessageBoxImage.Warning;
        private const MessageBoxButton MessageButton = MessageBoxButton.OK;
        private const MessageBoxResult DefaultResult = MessageBoxResult.OK;

        #endregion

        #region Constructor

        /// <summary>
        /// With no title given, Configuration.ManufacturerName becomes the caption.
        /// </summary>
        public WarningMessageBox(string message) : this(message, Configuration.ManufacturerName)
        {
        }

        public WarningMessageBox(string message, string title)
        {
            _dialogResult = MessageBox.Show(message, title, MessageButton, MessageIcon, DefaultResult);
        }

        #endregion

        #region Implementation ICanSayOk

        public IWarningMessage Ok(Action callback)
        {
            // Runs the callback only when the stored result is OK, then returns this so calls can
            // chain.
            if (_dialogResult == MessageBoxResult.OK)
                callback();

            return this;
        }

        #endregion
    }
}
