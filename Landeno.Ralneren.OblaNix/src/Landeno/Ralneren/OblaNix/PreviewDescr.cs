/*
 * Wraps an OblaNix preview for COM, and each member forwards to the internal Preview field.
 * M4DDescr reads that field to remove the right underlying preview. Parent maps the owner back to
 * the wrapper type for its kind. Only ImportFile converts failures into WrappedCOMException;
 * ExportFile lets exceptions pass through unchanged.
 */
using OblaNix.Abstract.Previews;
using OblaNix.Impl;
using OblaNix.Impl.Previews;
using OblaNix.Impl.Textures;
using OblaNixLegacy.Impl.Exceptions;
using System;
using System.Runtime.InteropServices;

namespace Landeno.Ralneren.OblaNix {
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("Ralneren.PreviewDescr")]
    public class PreviewDescr : IPreview {
        internal global::OblaNix.Abstract.Previews.IPreview Preview;

        public PreviewDescr() {
            Preview = new Preview();
        }

        public PreviewDescr(global::OblaNix.Abstract.Previews.IPreview preview) {
            Preview = preview;
        }

        public static implicit operator PreviewDescr(Preview preview) {
            return new PreviewDescr(preview);
        }

        #region Properties

        public object Parent {
            get {
                // Each match builds a new wrapper around the owner; a null parent, or one of any
                // other type, gives null.
                switch (Preview.Parent) {
                    case TalsalioDescr talsalioDescr:
                        return (TALSALIODescr) talsalioDescr;
                    case M4dDescr m4dDescr:
                        return (M4DDescr) m4dDescr;
                    case Texture texture:
                        return (TextureDescr) texture;
                    default:
                        return null;
                }
            }
        }

        public byte[] Picture => Preview.Picture;

        public int Size => Preview.Size;
        #endregion

        #region Methods

        /// <summary>
        /// Returns the same value as Picture, typed object for COM callers.
        /// </summary>
        public object SavePictureToSafearray()
        {
            return Preview.Picture;
        }

        public void ImportFile(string filename)
        {
            try {
                Preview.ImportFile(filename);
            } catch (Exception exception) {
                throw new WrappedCOMException(exception.Message, exception);
            }
        }

        public void ExportFile(string filename)
        {
            Preview.ExportFile(filename);
        }

        #endregion
    }
}
