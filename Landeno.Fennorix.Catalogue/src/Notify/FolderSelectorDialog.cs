using System;
using System.Windows.Forms;
using Landeno.Fennorix.Catalogue.Services.Notify;

namespace Landeno.Fennorix.Catalogue.Notify
{
    /// <summary>
    /// Folder chooser: the dialog is shown once, at the first Ok or Cancel; Ok runs its callback
    /// with the chosen folder, Cancel runs its callback when the user cancelled.
    /// </summary>
    internal class FolderSelectorDialog : IFolderSelector
    {
        private readonly string _initial;
        private DialogResult? _dialogResult;
        private string _selectedPath;

        public FolderSelectorDialog(string initial)
        {
            _initial = initial;
        }

        public IFolderSelector Ok(Action<string> callback)
        {
            if (Show() == DialogResult.OK)
                callback(_selectedPath);

            return this;
        }

        public IFolderSelector Cancel(Action callback)
        {
            if (Show() != DialogResult.OK)
                callback();

            return this;
        }

        private DialogResult Show()
        {
            if (_dialogResult == null)
            {
                using (var dialog = new FolderBrowserDialog { SelectedPath = _initial ?? string.Empty, ShowNewFolderButton = true })
                {
                    _dialogResult = dialog.ShowDialog();
                    _selectedPath = dialog.SelectedPath;
                }
            }

            return _dialogResult.Value;
        }
    }
}
