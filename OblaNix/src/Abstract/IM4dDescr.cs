using System.Collections.Generic;
using OblaNix.Abstract.CompoundFile;

namespace OblaNix.Abstract
{
    /// <summary>
    /// Interface for a M4D
    /// </summary>
    /// <seealso cref="OblaNix.Abstract.ICompoundBase" />
    public interface IM4dDescr : ICompoundBase
    {
        /// <summary>
        /// Gets or sets the name of the file
        /// </summary>
        /// <value>
        /// The name of the file.
        /// </value>
        string FileName { get; set; }

        /// <summary>
        /// Gets or sets the TALSALIO.
        /// </summary>
        IList<IM3dDescr> DataItems { get; set; }

        /// <summary>
        /// Creates the new M4D.
        /// </summary>
        void CreateNewM4D();

        /// <summary>
        /// Loads the M4D.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        void LoadFile(string fileName);

        /// <summary>
        /// Loads the M4D.
        /// </summary>
        /// <param name="data">The data.</param>
        void LoadFile(byte[] data);

        /// <summary>
        /// Saves the M4D.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        void SaveFile(string fileName);

        /// <summary>
        /// Saves to array.
        /// </summary>
        byte[] SaveToArray();

        /// <summary>
        /// Serializes all data items into the CF structure
        /// </summary>
        /// <param name="root">The root storage, if null, it will be created</param>
        void SerializeData(ICFStorage root = null);
    }
}
