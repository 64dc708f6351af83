/*
 * Loads an M4D description from a file path or from raw bytes through M4DDescr and stores the
 * parsed entries in DataItems. DataItems is replaced only after a load succeeds.
 */
using Landeno.Ralneren.OblaNix;
using System.Collections.Generic;
using System.IO;
using System;

namespace OblaNixWrapper
{
    [Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
    public class M4dDescr
    {
        [Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
        public List<DataItemDescr> DataItems = new List<DataItemDescr>();

        [Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
        public bool LoadFile(string pathToM4d)
        {
            // A missing file throws FileNotFoundException before the try block, so that exception
            // reaches the caller instead of becoming false.
            if (!File.Exists(pathToM4d))
            {
                throw new FileNotFoundException();
            }

            // Any exception during loading or reading returns false and leaves DataItems as it
            // was. A null result from ReadM4dInformation becomes an empty list.
            try
            {
                M4DDescr fileDescr = new M4DDescr();
                fileDescr.LoadFile(pathToM4d);
                DataItems = DataItemDescr.ReadM4dInformation(fileDescr) ?? new List<DataItemDescr>();
                return true;
            }
            catch
            {
            }

            return false;
        }

        [Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
        public bool LoadFile(byte[] m4dFileContent)
        {
            try
            {
                M4DDescr m4DDescr = new M4DDescr();
                // LoadSafeArray takes its argument by ref as object, so the byte array is first
                // stored in an object local.
                object m4dFileContent2 = m4dFileContent;
                m4DDescr.LoadSafeArray(ref m4dFileContent2);
                DataItems = DataItemDescr.ReadM4dInformation(m4DDescr) ?? new List<DataItemDescr>();
                return true;
            }
            catch
            {
            }

            return false;
        }
    }
}
