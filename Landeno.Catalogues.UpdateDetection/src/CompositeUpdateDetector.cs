/*
 * Combines several update detectors into one: check and abort calls go to every child, and each
 * child's report updates a per-child flag before one combined answer is raised. The combined
 * answer is true once any child has reported true, otherwise false; a later null or false never
 * clears a flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Landeno.Catalogues.UpdateDetection
{
    public class CompositeUpdateDetector : IUpdateDetector
    {
        private readonly Dictionary<IUpdateDetector, bool> _updateDetectors;

        /// <summary>
        /// Every child is subscribed here; a list holding the same detector twice makes
        /// ToDictionary throw ArgumentException.
        /// </summary>
        public CompositeUpdateDetector(List<IUpdateDetector> updateDetectors)
        {
            _updateDetectors =
                updateDetectors.ToDictionary(x => x, x => false);

            foreach (var detector in updateDetectors)
            {
                var d = detector; // Closure variable
                detector.IsUpdateAvailable += b => ChildDetectorOnIsUpdateAvailable(d, b);
            }
        }

        public event Action<bool?> IsUpdateAvailable;

        private void ChildDetectorOnIsUpdateAvailable(IUpdateDetector detector, bool? isUpdateAvailable)
        {
            // Example: child A reports null and the composite raises false; child B reports true
            // and it raises true; a later false from A still yields true.
            if (isUpdateAvailable.HasValue && isUpdateAvailable.Value)
            {
                _updateDetectors[detector] = true;
            }
            NotifyUpdateAvalilable();
        }

        private void NotifyUpdateAvalilable()
        {
            IsUpdateAvailable?.Invoke(_updateDetectors.Values.Any(x => x));
        }

        public void CheckForDatabaseUpdate()
        {
            foreach (var u in _updateDetectors.Keys)
            {
                u.CheckForDatabaseUpdate();
            }
        }

        public void AbortUpdateCheck()
        {
            foreach (var u in _updateDetectors.Keys)
            {
                u.AbortUpdateCheck();
            }
        }
    }
}
