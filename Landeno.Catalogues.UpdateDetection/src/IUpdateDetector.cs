/*
 * Detectors start or abort checks and report through IsUpdateAvailable; null means undetermined.
 */
using System;

namespace Landeno.Catalogues.UpdateDetection
{
    public interface IUpdateDetector
    {
        event Action<bool?> IsUpdateAvailable;
        void CheckForDatabaseUpdate();
        void AbortUpdateCheck();
    }
}
