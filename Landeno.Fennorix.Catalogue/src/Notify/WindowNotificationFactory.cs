/*
 * Builds the user-facing message boxes and dialogs behind the notification interface, creating a
 * new object on every call. Info, error, warning and question each have two overloads, one with a
 * title and one without. It also supplies a folder selector and a photometry browser.
 */
using System;

using Landeno.Fennorix.Catalogue.Services.Notify;


namespace Landeno.Fennorix.Catalogue.Notify
{
	public class WindowNotificationFactory : INotificationFactory
	{
		/// <summary>
		/// Each overload forwards its arguments unchanged to the matching message box constructor.
		/// </summary>
		public IInfoMessage Info(string message) { return new InformationMessageBox(message); }
		public IInfoMessage Info(string message, string title) { return new InformationMessageBox(message, title); }

		public IErrorMessage Error(string message) { return new ErrorMessageBox(message); }
		public IErrorMessage Error(string message, string title) { return new ErrorMessageBox(message, title); }

		public IWarningMessage Warn(string message) { return new WarningMessageBox(message); }
		public IWarningMessage Warn(string message, string title) { return new WarningMessageBox(message, title); }

		public IQuestionMessage Question(string message) { return new QuestionMessageBox(message); }
		public IQuestionMessage Question(string message, string title) { return new QuestionMessageBox(message, title); }

		/// <summary>
		/// Passing null as the initial folder makes Folder() behave the same as Folder(null).
		/// </summary>
		public IFolderSelector Folder() { return new FolderSelectorDialog(null); }
		public IFolderSelector Folder(string initial) { return new FolderSelectorDialog(initial); }

		public ISingleFileSelector SingleFile() { throw new NotImplementedException(); }
		public ISingleFileSelector SingleFile(string initial) { throw new NotImplementedException(); }

		public IMultipleFileSelector MultipleFile() { throw new NotImplementedException(); }
		public IMultipleFileSelector MultipleFile(string initial) { throw new NotImplementedException(); }

		/// <summary>
		/// This dialog takes no arguments, unlike the other dialogs, and a new browser is built on
		/// every call.
		/// </summary>
		public IPhotometryBrowser PhotometryBrowser() {return new PhotometryBrowserDialog();}
	}
}
