/*
 * Creates message and selector objects: info, warning, error and question messages built from text
 * with an optional title, folder, single-file and multiple-file selectors with an optional initial
 * string, and a photometry browser that takes no arguments. IPhotometryBrowser, for one, is set up
 * by chaining Ok and Cancel callbacks on the returned object.
 */
namespace Landeno.Fennorix.Catalogue.Services.Notify
{
    public interface INotificationFactory
    {
        IInfoMessage Info(string message);
        IInfoMessage Info(string message, string title);
        IWarningMessage Warn(string message);
        IWarningMessage Warn(string message, string title);
        IErrorMessage Error(string message);
        IErrorMessage Error(string message, string title);
        IQuestionMessage Question(string message);
        IQuestionMessage Question(string message, string title);
        IFolderSelector Folder();
        IFolderSelector Folder(string initial);
        ISingleFileSelector SingleFile();
        ISingleFileSelector SingleFile(string initial);
        IMultipleFileSelector MultipleFile();
        IMultipleFileSelector MultipleFile(string initial);
        IPhotometryBrowser PhotometryBrowser();
    }
}
