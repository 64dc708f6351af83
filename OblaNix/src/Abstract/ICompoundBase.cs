using System;
using System.Collections.Generic;
using OblaNix.Abstract.CompoundFile;
using OblaNix.Abstract.Previews;
using OblaNix.Extensions;

namespace OblaNix.Abstract
{
    /// <summary>
    /// Interface for TALSALIO or M4D containers, since both are based on the CompoundFile and share some structures
    /// </summary>
    public interface ICompoundBase : IDisposable, IPreviewsBase
    {
        /// <summary>
        /// Gets or sets the attributes for the parsed container.
        /// </summary>
        IDictionary<string, string> Attributes { get; set; }

        /// <summary>
        /// Gets the version of the this TALSALIO
        /// </summary>
        int GetVersion();
    }
}
