/*
 * Holds the options for one photometry export run, and lists the output file types it can target.
 */
using System;

namespace PhotometryExport
{ 
    public class PhotometryExportSettings
    {
        public int LangId { get; set; }
        public PhotometryType FileType { get; set; }
        public bool RotateIes { get; set; }
        public bool UseLeoShapeAsModelShape { get; set; }
        /// <summary>
        /// Defaults to true when an object initializer does not set it.
        /// </summary>
        public bool WriteModifiedByDial { get; set; } = true;

        /// <summary>
        /// File name pattern without file extension
        /// </summary>
        public String FileNamePattern { get; set; }
    }
    public enum PhotometryType
    {
        LDT,
        IES,
        TM14,
        LTLI,
        NONE,
        /// <summary>
        /// This member and the next share the value of NONE, so all three compare equal.
        /// </summary>
        RALNEREN_4 = NONE,
        WELNOLIOInNEC = NONE
    }
}
