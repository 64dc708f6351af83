/*
 * Shows the wait cursor for the lifetime of an instance and restores whatever override was active
 * before when disposed, so nested using blocks unwind correctly.
 */
using System;
using System.Windows.Input;

namespace Landeno.Fennorix.Catalogue.ViewModels
{
    public class WaitCursor : IDisposable
    {
        private Cursor _previousCursor;

        public WaitCursor()
        {
            _previousCursor = Mouse.OverrideCursor;

            Mouse.OverrideCursor = Cursors.Wait;
        }

        public void Dispose()
        {
            Mouse.OverrideCursor = _previousCursor;
        }
    }
}
