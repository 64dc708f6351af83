/*
 * Adapts an OblaNix M4dDescr to the COM-facing IM4DDescr2 contract. Each member forwards to the
 * wrapped _m4dDescr, turning data items and previews into wrapper objects on the way out and
 * unwrapping them again for removal. LoadFile, ImportFile and both LoadSafeArray forms swap in a
 * brand-new M4dDescr before reading, and each turns any failure into a WrappedCOMException.
 * Attributes are stored as strings.
 */
using OblaNix.Abstract;
using OblaNix.Impl;
using OblaNixLegacy.Impl.Exceptions;
using OblaNixLegacy.Impl.Utils;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using OblaNix.Impl.Previews;

namespace Landeno.Ralneren.OblaNix
{
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("Ralneren.M4DDescr")]
    public class M4DDescr : IM4DDescr2, IDisposable
    {
        /// <summary>
        /// Replaced wholesale by each load or import, so collections and wrappers obtained earlier
        /// keep referring to the items of the replaced instance.
        /// </summary>
        private IM4dDescr _m4dDescr;

        public M4DDescr()
        {
            _m4dDescr = new M4dDescr();
        }

        private M4DDescr(IM4dDescr m4dDescr)
        {
            _m4dDescr = m4dDescr;
        }

        /// <summary>
        /// Wraps without copying, so changes made through the result reach the same M4dDescr. Each
        /// conversion builds a new wrapper, so two conversions of one M4dDescr give distinct
        /// objects that share state.
        /// </summary>
        public static implicit operator M4DDescr(M4dDescr m4dDescr)
        {
            return new M4DDescr(m4dDescr);
        }

        #region Properties
        /// <summary>
        /// Holds a snapshot taken on each read; items added or removed later do not show up in an
        /// earlier collection. Fails with an invalid cast if any data item is not an TalsalioDescr.
        /// </summary>
        public object DataItemDescrs => new StaticCollection(_m4dDescr.DataItems.Cast<TalsalioDescr>().Select(x => (DataItemDescr) x).Cast<IDataItemDescr4>().ToArray());

        /// <summary>
        /// Each read casts every preview to Preview, which throws an invalid cast for any other
        /// kind. Each preview is wrapped in a fresh PreviewDescr inside a new snapshot collection.
        /// </summary>
        public object Previews => new StaticCollection(_m4dDescr.Previews.Select(x => (PreviewDescr) (Preview) x).Cast<IPreview>().ToArray());

        public int Version => _m4dDescr.GetVersion();

        /// <summary>
        /// Only the key names are returned, copied into an array; read the values through
        /// GetAttribute.
        /// </summary>
        public object Attributes => _m4dDescr.Attributes.Keys.ToArray();
        #endregion

        #region Methods

        public void LoadFile(string filename)
        {
            _m4dDescr = new M4dDescr();
            // On failure the caller gets a WrappedCOMException carrying the original message and
            // inner exception. This object then keeps the new, possibly partly filled descriptor
            // rather than the previous one.
            try
            {
                _m4dDescr.LoadFile(filename);
            }
            catch (Exception exception)
            {
                throw new WrappedCOMException(exception.Message, exception);
            }
        }

        public void SaveFile(string filename)
        {
            _m4dDescr.SaveFile(filename);
        }

        public object GetAttribute(string attributeName)
        {
            if (_m4dDescr.Attributes.ContainsKey(attributeName))
                return _m4dDescr.Attributes[attributeName];
            return null;
        }

        /// <summary>
        /// Stores value.ToString(), so a boxed 1.5 is kept as "1.5" (formatted under the current
        /// culture) and GetAttribute later returns that string. A null value throws from ToString
        /// before anything changes.
        /// </summary>
        public void SetAttribute(string attributeName, ref object value)
        {
            if (_m4dDescr.Attributes.ContainsKey(attributeName))
                _m4dDescr.Attributes[attributeName] = value.ToString();
            else
                _m4dDescr.Attributes.Add(attributeName, value.ToString());
        }

        public object AddDataItemDescr()
        {
            // The item is created with this descriptor as its parent and appended to the end of
            // DataItems; the caller gets the TALSALIODescr form, whose TalsalioDescr is what
            // RemoveDataItemDescrByObject removes.
            var dataItem = new global::OblaNix.Impl.TalsalioDescr(_m4dDescr);
            var result = (TALSALIODescr) dataItem;

            _m4dDescr.DataItems.Add(dataItem);

            return result;
        }

        public void RemoveDataItemDescrByIndex(int index)
        {
            _m4dDescr.DataItems.RemoveAt(index);
        }

        /// <summary>
        /// Throws an invalid cast unless given an TALSALIODescr; an item not in the list is ignored.
        /// </summary>
        public void RemoveDataItemDescrByObject(object dataItemDescr)
        {
            var m4dDataItemDescr = (TALSALIODescr) dataItemDescr;
            _m4dDescr.DataItems.Remove(m4dDataItemDescr.TalsalioDescr);
        }

        public object AddPreview()
        {
            // The new preview is parented to the current descriptor and appended. The result is a
            // new PreviewDescr over the same Preview, whose Preview field RemovePreviewByObject
            // uses to find it.
            var preview = new Preview(_m4dDescr);

            _m4dDescr.Previews.Add(preview);

            return (PreviewDescr) preview;
        }

        public void RemovePreviewByIndex(int index)
        {
            _m4dDescr.Previews.RemoveAt(index);
        }

        public void RemovePreviewByObject(object preview)
        {
            // Any object other than a PreviewDescr throws an invalid cast; removal goes by the
            // underlying Preview.
            var previewDescr = (PreviewDescr)preview;

            _m4dDescr.Previews.Remove(previewDescr.Preview);
        }

        public void ImportFile(string filename)
        {
            // Same steps as LoadFile: a fresh descriptor, then LoadFile on it, so importing
            // replaces the content instead of merging into it.
            _m4dDescr = new M4dDescr();
            try
            {
                _m4dDescr.LoadFile(filename);
            }
            catch (Exception exception)
            {
                throw new WrappedCOMException(exception.Message, exception);
            }
        }

        public void LoadSafeArray(ref object data)
        {
            _m4dDescr = new M4dDescr();
            try
            {
                // Anything that is not a byte array is passed on as null; exceptions from loading
                // are wrapped as in LoadFile.
                _m4dDescr.LoadFile(data as byte[]);
            }
            catch (Exception exception)
            {
                throw new WrappedCOMException(exception.Message, exception);
            }
        }

        public void LoadSafeArray(byte[] data)
        {
            _m4dDescr = new M4dDescr();
            try
            {
                _m4dDescr.LoadFile(data);
            }
            catch (Exception exception)
            {
                throw new WrappedCOMException(exception.Message, exception);
            }
        }

        public object SaveSafeArray()
        {
            return _m4dDescr.SaveToArray();
        }

        public void Dispose()
        {
            // Null-conditional because the implicit conversion can wrap a null M4dDescr.
            _m4dDescr?.Dispose();
            
        }
        #endregion
    }

    /// <summary>
    /// Behaves the same as M4DDescr under another ProgId. AutoDual generates a class interface, so
    /// COM clients can call the public members directly on the class, while M4DDescr, with
    /// ClassInterfaceType.None, is reachable only through its interfaces.
    /// </summary>
    [ProgId("Ralneren.M4DDescrClass")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class M4DDescrClass : M4DDescr
    {
    }
}
