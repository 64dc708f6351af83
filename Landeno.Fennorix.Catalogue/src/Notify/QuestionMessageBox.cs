/*
 * Asks a modal Yes/No question and routes the answer to chained callbacks. The box is shown in the
 * constructor with No as the default button and blocks there, so the answer is already fixed
 * before Yes or No is called.
 */
using Landeno.Fennorix.Catalogue.Localisation;
using Landeno.Fennorix.Catalogue.Services.Notify;
using System;
using System.Windows;

namespace Landeno.Fennorix.Catalogue.Notify
{
    internal class QuestionMessageBox : IQuestionMessage
    {
        #region Fields

        private readonly MessageBoxResult _dialogResult;
        private const MessageBoxImage MessageIcon = MessageBoxImage.Question;
        private const MessageBoxButton MessageButton = MessageBoxButton.YesNo;
        private const MessageBoxResult DefaultResult = MessageBoxResult.No;

        #endregion

        #region Constructor

        /// <summary>
        /// The single-argument form uses Configuration.ManufacturerName as the caption.
        /// </summary>
        public QuestionMessageBox(string message) : this(message, Configuration.ManufacturerName)
        {
        }

        public QuestionMessageBox(string message, string title)
        {
            _dialogResult = MessageBox.Show(message, title, MessageButton, MessageIcon, DefaultResult);
        }

        #endregion

        #region Implementation ICanSayYesNo

        public IQuestionMessage Yes(Action callback)
        {
            // Yes and No each test the same stored answer, so a chain such as .Yes(a).No(b) runs
            // at most one of a and b.
            if (_dialogResult == MessageBoxResult.Yes)
                callback();

            return this;
        }

        public IQuestionMessage No(Action callback)
        {
            if (_dialogResult == MessageBoxResult.No)
                callback();

            return this;
        }

        #endregion
    }
}
