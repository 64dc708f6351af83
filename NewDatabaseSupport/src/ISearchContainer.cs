/*
 * Declares what a holder of search controls offers: a shared SearchTable, filling and resetting
 * its boxes, disposal, and a SelectionChanged event carrying the remaining ids.
 */
using System.Data;

namespace NewDatabaseSupport
{
    internal interface ISearchContainer
    {
        #region Public Events

        event SelectionChangedHandler SelectionChanged;

        #endregion

        #region Public Properties

        DataTable SearchTable { get; set; }

        #endregion

        #region Public Methods

        void FillSearchBoxes();
        void Reset();

        void Dispose(bool disposing);

        #endregion
    }
}
