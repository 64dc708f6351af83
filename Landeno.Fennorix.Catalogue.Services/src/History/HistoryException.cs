using System;

namespace Landeno.Fennorix.Catalogue.Services.History
{
    /// <summary>
    /// Ausnahmebehandlung fuer History 
    /// </summary>
    public class HistoryException : ApplicationException
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public HistoryException()
        {
        }
    }
}
