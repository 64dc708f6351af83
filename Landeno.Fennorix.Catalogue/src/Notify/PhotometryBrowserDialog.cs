/*
 * Wraps a PhotometricFolderBrowser so callers can pick an export folder, photometry format and
 * rotation flag and receive them through a callback. The constructor sets up the browser with
 * translated captions and the desktop as the start folder. Nothing is shown until the
 * three-argument Ok is called.
 */
using Landeno.Fennorix.Catalogue.Localisation;
using Landeno.Fennorix.Catalogue.Services.Notify;
using System;
using System.Windows.Forms;
using PhotometryExport;
using Application = System.Windows.Forms.Application;

namespace Landeno.Fennorix.Catalogue.Notify
{
    internal class PhotometryBrowserDialog : IPhotometryBrowser
    {
        private PhotometricFolderBrowser _photometricFolderBrowser;

        public PhotometryBrowserDialog()
        {
            // Folder creation is allowed so a new target folder can be made from inside the
            // dialog.
            _photometricFolderBrowser = new PhotometricFolderBrowser
                                        {
                                            AllowFolderCreation = true,
                                            CancelText = Translation.Cancel,
                                            ExportFormatText = Translation.PhotometryExportLabelFormat,
                                            OKText = Translation.OK,
                                            TitleText = Translation.PhotometryExportTitle,
                                            InitialFolder = Environment.GetFolderPath(Environment.SpecialFolder.Desktop)
                                        };
        }

        #region IPhotometryBrowser Ok/Cancel Implementation

        public IPhotometryBrowser Ok(Action callback)
        {
            return this;
        }

        public IPhotometryBrowser Cancel(Action callback)
        {
            callback();
            return this;
        }

        #endregion

        #region IPhotometryBrowser Ok<T>/Cancel<T> Implementation
        public IPhotometryBrowser Ok(Action<string, PhotometryType, bool> callback)
        {
            // ShowDialog blocks until the dialog closes, and the callback gets the chosen folder,
            // type and rotation flag only when the user confirms with OK.
            if (_photometricFolderBrowser.ShowDialog() == DialogResult.OK)
            {
                // A wait cursor is shown while the callback runs on this thread and is reset to
                // the default afterwards.
                Cursor.Current = Cursors.WaitCursor;
                callback(_photometricFolderBrowser.FolderPath, _photometricFolderBrowser.PhotometryType, _photometricFolderBrowser.RotateBy90);
                Cursor.Current = Cursors.Default;
            }

            return this;
        }
        #endregion
    }
}
