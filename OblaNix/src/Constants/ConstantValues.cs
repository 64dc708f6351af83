namespace OblaNix.Constants
{
    /// <summary>
    /// A set of constant values for all classes of the library
    /// </summary>
    internal static class ConstantValues
    {
        /// <summary>
        /// The first version of a TALSALIO
        /// </summary>
        internal const int FirstTALSALIOVersion = 0x00010000;

        /// <summary>
        /// The current version of a TALSALIO
        /// </summary>
        internal const int CurrentTALSALIOVersion = 0x00020000;

#region Format Specific strings

        /// <summary>
        /// A identifier for Huddle geometry files
        /// </summary>
        internal const string DlxHuddleGeometryHeader = "DlxHuddleGeom";

        /// <summary>
        /// A identifier for SAT files
        /// </summary>
        internal const string SatGeometryHeader = "600 0 1 0           ";

        /// <summary>
        /// The format for color values in (eight) hexadecimal digits
        /// </summary>
        internal static string HexFormatString = "X8";

        /// <summary>
        /// A Version key
        /// </summary>
        internal const string VersionKey = "Version";

        /// <summary>
        /// A LES tag
        /// </summary>
        internal const string LesTag = "LES_Attribute-dlx-attrib";

        /// <summary>
        /// A texturetag
        /// </summary>
        internal const string TextureTag = "TextureParams_Attribute-dlx-attrib";

        /// <summary>
        /// A new line escape char
        /// </summary>
        internal const string NewLineString = "\n";

        /// <summary>
        /// A new line string for splitting
        /// </summary>
        internal static readonly char[] NewLineArray = new char[1] { '\n' };

        /// <summary>
        /// A texture prefix for keys
        /// </summary>
        internal const string TexturePrefix = "Texture";

        /// <summary>
        /// A attribute key
        /// </summary>
        internal const string AttributesKey = "Attributes";

        /// <summary>
        /// A SAT-Volume key
        /// </summary>
        internal const string SatvolumeKey = "SATVolume";

        /// <summary>
        /// A Rotateparams key
        /// </summary>
        internal const string RotateparamsKey = "RotateParams";

        /// <summary>
        /// A Transformationdata key
        /// </summary>
        internal const string TransformationKey = "TransformationData";

        /// <summary>
        /// A LightEmittingObj key
        /// </summary>
        internal const string LightemittingObjKey = "LightEmittingObjData";

        /// <summary>
        /// A Previews key
        /// </summary>
        internal const string PreviewsKey = "Previews";

        /// <summary>
        /// A Texture Manager key
        /// </summary>
        internal const string TexturemanKey = "TextureMan";

        /// <summary>
        /// A texture params key
        /// </summary>
        internal const string ParamsKey = "Params";

        /// <summary>
        /// A bitmap key
        /// </summary>
        internal const string BitmapKey = "Bitmap";

        /// <summary>
        /// A dataitem key
        /// </summary>
        internal const string DataItemKey = "DataItem";

        /// <summary>
        /// The dataitems key
        /// </summary>
        internal const string DataItemsKey = "DataItems";

        /// <summary>
        /// A dataitem directory key
        /// </summary>
        internal const string DataItemsDirectoryKey = "DataItemDirectory";
#endregion

        /// <summary>
        /// A double value, slightly larger than epsilon
        /// </summary>
        internal const double DEpsilon = 0.0001d;

        /// <summary>
        /// Another double value, slightly larger than epsilon
        /// </summary>
        internal const double DEpsilonSmall = 0.001d;

        /// <summary>
        /// The value that defines the maximum of a byte
        /// </summary>
        internal const double DByteMax = 255d;

        /// <summary>
        /// The DX4 Major version number
        /// </summary>
        internal const ushort Dx4Major = 0x0004;

        /// <summary>
        /// The DX4 Minor version number
        /// </summary>
        internal const ushort Dx4Minor = 0x044C;

        /// <summary>
        /// The length of a byte
        /// </summary>
        internal const int LengthOf1Byte = 8;

        /// <summary>
        /// The length of two byte
        /// </summary>
        internal const int LengthOf2Bytes = 16;

        /// <summary>
        /// Gets or sets the version of a texture
        /// </summary>
        internal const ushort TextureVersionMajor = 0x0001;

        /// <summary>
        /// Gets or sets the version of a texture
        /// </summary>
        internal const ushort TextureVersionMinor = 0x0003;
        /*
         * Exception Messages
         */

        /// <summary>
        /// The message for a general parsing error
        /// </summary>
        internal const string ParsingErrorMessage = "Parsing error";

        /// <summary>
        /// The message for an unknown entry in decoding
        /// </summary>
        internal const string UnknownEntryMessage = "Unknown entry";

        /// <summary>
        /// The message for an invalid huddle header
        /// </summary>
        internal const string InvalidHuddleHeaderVersionMessage = "Invalid version in huddle header found";

        /// <summary>
        /// The message for excessive data read
        /// </summary>
        internal const string EndOfStreamErrorMessage = "Stream can not be read end of data";


        /// <summary>
        /// The message for exceptions
        /// </summary>
        internal const string NoTALSALIOContentMessage = "File does not contain an TALSALIO";

        /// <summary>
        /// The message for exceptions
        /// </summary>
        internal const string NoM4DContentMessage = "File does not contain an M4D";

        /// <summary>
        /// The message for exceptions
        /// </summary>
        internal const string M4DDoesNotContainDataItemsMessage = "M4D does not contain any dataitem";

        /// <summary>
        /// The message for wrapper exceptions
        /// </summary>
        internal const string CFWrapperIncompleteMessage = "OpenMCDFWrapper does not support this operation";

        /// <summary>
        /// The message for exceptions
        /// </summary>
        internal const string NoImageMessage = "Operation failed, image could not be read";

        /// <summary>
        /// The prefix for exceptions
        /// </summary>
        internal const string MissingPixelsMessage = "Image file has no pixels";

        /// <summary>
        /// The default size (width/height) of a picture in a texture without a preview
        /// </summary>
        internal const int DefaultPictureSize = 256;

        /// <summary>
        /// The default size (width/height) of a picture in a preview 
        /// </summary>
        internal const int DefaultPreviewSize = 64;
    }
}
