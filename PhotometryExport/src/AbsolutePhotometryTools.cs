using PhotometricFunctions;

namespace PhotometryExport
{
    /// <summary>
    /// Provides methods manipulate photometric file content.
    /// </summary>
    public class AbsolutePhotometryTools
    {
        /// <summary>
        /// Determines if the given data stream is an absolute photometric file.
        /// </summary>
        /// <param name="fileConent">The file consent as byte array.</param>
        /// <returns>
        ///   <c>true</c> if [is LDC file absolute] [the specified file consent]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsLDCFileAbsolute(byte[] fileConent)
        {
            // Any load failure, including malformed or empty content, reports the file as not
            // absolute instead of throwing.
            try
            {
                var ldt2 = new Landeno.Ralneren.LuminaireData.LuminaireDataTools.Eulumdat2Impl();
                Landeno.Ralneren.LuminaireData.LuminaireDataTools.LuminaireFileReader.LoadLuminaireStream(fileConent, ldt2);
                // The flag comes from the parsed photometric data, not from the file name or
                // extension.
                return ldt2.IsAbsolutePhotometry;
            }
            catch
            {
                return false;
            }
        }
    }
}
