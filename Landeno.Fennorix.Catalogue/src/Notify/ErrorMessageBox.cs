/*
 * Shows a modal error box with one OK button and lets callers chain reactions to the answer. The
 * box opens and blocks inside the constructor, so the result is already stored when Ok is called.
 */
using Landeno.Fennorix.Catalogue.Localisation;
using Landeno.Fennorix.Catalogue.Services.Notify;
using System;
using System.Windows;

namespace Landeno.Fennorix.Catalogue.Notify
{
    internal class ErrorMessageBox : IErrorMessage
    {
        #region Fields

        private readonly MessageBoxResult _dialogResult;
        private const MessageBoxImage MessageIcon = MessageBoxImage.Error;
        private const MessageBoxButton MessageButton = MessageBoxButton.OK;
        private const MessageBoxResult DefaultResult = MessageBoxResult.OK;

        #endregion

        #region Constructor

        /// <summary>
        /// Without a title, Configuration.ManufacturerName is used as the caption.
        /// </summary>
        public ErrorMessageBox(string message) : this(message, Configuration.ManufacturerName)
        {
        }

        public ErrorMessageBox(string message, string title)
        {
            _dialogResult = MessageBox.Show(message, title, MessageButton, MessageIcon, DefaultResult);
        }

        #endregion

        #region Implementation ICanSayOk

        public IErrorMessage Ok(Action callback)
        {
            // Compares against the result captured at construction; returning this lets further
            // calls chain.
            if (_dialogResult == MessageBoxResult.OK)
                callback();

            return this;
        }

        #endregion
    }
}
