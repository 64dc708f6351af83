using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OblaNix.Abstract;
using OblaNix.Abstract.RalneRen;
using OblaNix.Abstract._3DModel;
using OblaNix.Abstract.LEO;
using OblaNix.Abstract.Textures;
using OblaNix.Impl;
using OblaNix.Impl.RalneRen;
using OblaNix.Impl.MathTypes;
using OblaNix.Impl._3DModel;
using OblaNix.Impl.LEO;
using OblaNix.Impl.System;
using OblaNix.Impl.Textures;
using OblaNixLegacy.Impl.Exceptions;
using OblaNixLegacy.Impl.Utils;

namespace Landeno.Ralneren.OblaNix
{
    /// <summary>
    /// Diese Klasse ist im Wesentlichen identisch zu <see cref="TALSALIODescr" />,
    /// mit dem Unterschied, dass sie alle Eigenschaften und Methoden der Klasse IDataItemData
    /// verfügbar macht.<br />
    /// In Wirklichkeit ist diese Klasse aber nur ein Wrapper für die interne TALSALIODescr-Klasse. Der LEO-Wrapper wird
    /// ggf. ebenfalls instanziiert.
    /// </summary>
    /// <code>
    /// ' .net (VB.NET)
    /// Dim oTALSALIODescr As IDataItemDescr
    /// oTALSALIODescr = new DataItemDescr
    /// oTALSALIODescr.LoadFile("G:\test\ReflectorII.talsalio")
    /// oTALSALIODescr.LEODescrs.Count
    /// 
    /// .net (C#)
    /// IDataItemDescr oTALSALIODescr;
    /// oTALSALIODescr = new DataItemDescr();
    /// oTALSALIODescr.LoadFile("G:\\test\\ReflectorII.talsalio");
    /// oTALSALIODescr.LEODescrs.Count;
    /// 
    /// frx (VB.NET)
    /// Dim oTALSALIODescr
    /// Set oTALSALIODescr = CreateObject("OblaNix.DataItemDescr")
    /// oTALSALIODescr.LoadFile("G:\test\ReflectorII.talsalio")
    /// oTALSALIODescr.LEODescrs.Count
    /// </code>
    public class DataItemDescr : IDataItemDescr4, IDataItemDescr3, IDataItemDescr2, IDataItemDescr, IDisposable
    {
        private static readonly short _shortTrue = 1;
        private static readonly short _shortFalse = 0;
        /// <summary>
        /// The wrapped model. LoadFile and LoadSafeArray replace this reference, so results fetched
        /// earlier, such as LEODescr or TextureDescr wrappers, still point to the old model.
        /// </summary>
        private IM3dDescr _talsalioDescr;

        /// <summary>
        /// Wird benötigt, damit die DataItemDescr-Instanz an der richtigen Stelle innerhalb UsedFeatureCheck des AddinLibraries
        /// wieder zu einem TalsalioDescr konvertiert werden kann.
        /// </summary>
        /// <param name="talsalioDescr"></param>
        public static implicit operator DataItemDescr(TalsalioDescr talsalioDescr)
        {
            // A new wrapper is made on every conversion, so two conversions of the same TalsalioDescr
            // are separate objects sharing one model.
            return new DataItemDescr(talsalioDescr);
        }

        public DataItemDescr()
        {
            _talsalioDescr = new TalsalioDescr();
        }

        /// <summary>
        /// Erstellt eine neue DataItemDescr-Instanz aus einer TalsalioDescr-Instanz (Adapterkonstruktor).
        /// </summary>
        /// <param name="talsalioDescr"></param>
        public DataItemDescr(IM3dDescr talsalioDescr)
        {
            _talsalioDescr = talsalioDescr;
        }




        /// <summary>
        /// Liefert eine Referenz auf das entsprechende ULD_Datapida Objekt.
        /// </summary>
        public object Parent => (M4DDescr) (M4dDescr) _talsalioDescr.Parent;

        /// <summary>
        /// Liefert die LEODescr als separates Array.
        /// </summary>
        public object LEODescrs
        {
            get
            {
                // With no DataItem, an empty collection is returned rather than throwing. The
                // collection is a snapshot: adding to it does not change the model.
                return _talsalioDescr.DataItem == null
                    ? new StaticCollection()
                    : new StaticCollection(
                        _talsalioDescr.DataItem.Leos.Cast<LightEmittingObject>().Select(x => (LEODescr) x).Cast<ILEODescr>()
                            .ToArray());
            }
        }

        /// <summary>
        /// Liefert die TextureDescr als separates Array.
        /// </summary>
        public object TextureDescrs
        {
            get
            {
                // Each call wraps the current textures in new TextureDescr instances; later model
                // changes are not reflected in a collection already returned.
                return new StaticCollection(
                    _talsalioDescr.Textures.Select(x => (TextureDescr) (Texture) x).Cast<ITextureDescr>().ToArray());
            }
        }


        /// <summary>
        /// Stellt den Namen zur Verfügung.
        /// </summary>
        public string Name
        {
            get { return _talsalioDescr.Name; }
            set { _talsalioDescr.Name = value; }
        }



        /// <summary>
        /// Stellt die Position der TALSALIO-Datei zur Verfügung.
        /// </summary>
        public object Position
        {
            get
            {
                // Position, Rotation and Size are returned as object arrays in X, Y, Z order so
                // COM clients receive a SAFEARRAY of VARIANTs.
                return new object[]
                {
                    _talsalioDescr.Transformation.Position.X,
                    _talsalioDescr.Transformation.Position.Y,
                    _talsalioDescr.Transformation.Position.Z
                };
            }
            set
            {
                // A value that is not an object array reaches the Vector3D constructor as null,
                // since "as" gives null instead of throwing.
                _talsalioDescr.Transformation.Position = new Vector3D(value as object[]);
            }
        }

        /// <summary>
        /// Stellt die Rotation der TALSALIO-Datei zur Verfügung.
        /// </summary>
        public object Rotation
        {
            get
            {
                return new object[]
                {
                    _talsalioDescr.Transformation.Rotation.X,
                    _talsalioDescr.Transformation.Rotation.Y,
                    _talsalioDescr.Transformation.Rotation.Z
                };
            }
            set
            {
                _talsalioDescr.Transformation.Rotation = new Vector3D(value as object[]);
            }
        }

        /// <summary>
        /// Stellt die Größe der TALSALIO-Datei zur Verfügung.
        /// </summary>
        public object Size
        {
            get
            {
                // Only Size checks Transformation for null; Position and Rotation read it without
                // a check.
                return _talsalioDescr.Transformation == null
                    ? null
                    : new object[]
                    {
                        _talsalioDescr.Transformation.Size.X,
                        _talsalioDescr.Transformation.Size.Y,
                        _talsalioDescr.Transformation.Size.Z
                    };
            }
            set
            {
               _talsalioDescr.Transformation.Size = new Vector3D(value as object[]);
            }
        }

        /// <summary>
        /// Stellt die Rotationsparameter für die X-Achse bereit.
        /// Index 0: IsRotatable
        /// Index 1: Minimum
        /// Index 2: Maximum
        /// Index 3: Step
        /// Index 4: Default
        /// </summary>
        public object XAxisRotateParams
        {
            get
            {
                // Each axis is returned as five values: IsRotatable as a short 1 or 0, then Min,
                // Max, Step and Default as doubles. Example: {1, -90.0, 90.0, 15.0, 0.0}.
                return _talsalioDescr.RotateParams == null
                    ? null
                    : new object[]
                    {
                        _talsalioDescr.RotateParams.AxisParams[0].IsRotatable ? _shortTrue : _shortFalse,
                        _talsalioDescr.RotateParams.AxisParams[0].Min,
                        _talsalioDescr.RotateParams.AxisParams[0].Max,
                        _talsalioDescr.RotateParams.AxisParams[0].Step,
                        _talsalioDescr.RotateParams.AxisParams[0].Default
                    };
            }
            set
            {
                // A null value or a value that is not an array leaves the parameters unchanged.
                object[] setValue = value as object[];
                if (setValue == null)
                    return;

                // Missing rotation parameters are created first, so the first setter call on any
                // axis also creates the parameters for the other axes.
                if (_talsalioDescr.RotateParams == null)
                    _talsalioDescr.RotateParams = new UldDataItemRotateParams();

                // These unboxing casts need the exact boxed types: a short at index 0 and doubles
                // at 1 to 4. An int or float throws InvalidCastException, and fewer than five
                // elements throws IndexOutOfRangeException.
                _talsalioDescr.RotateParams.AxisParams[0].IsRotatable = (short) setValue[0] == 1;
                _talsalioDescr.RotateParams.AxisParams[0].Min = (double) setValue[1];
                _talsalioDescr.RotateParams.AxisParams[0].Max = (double) setValue[2];
                _talsalioDescr.RotateParams.AxisParams[0].Step = (double) setValue[3];
                _talsalioDescr.RotateParams.AxisParams[0].Default = (double) setValue[4];
            }
        }

        /// <summary>
        /// Stellt die Rotationsparameter für die Y-Achse bereit.
        /// Index 0: IsRotatable
        /// Index 1: Minimum
        /// Index 2: Maximum
        /// Index 3: Step
        /// Index 4: Default
        /// </summary>
        public object YAxisRotateParams
        {
            get
            {
                // Index 1 of AxisParams is the Y axis; the element layout matches
                // XAxisRotateParams.
                return _talsalioDescr.RotateParams == null
                    ? null
                    : new object[]
                    {
                        _talsalioDescr.RotateParams.AxisParams[1].IsRotatable ? _shortTrue : _shortFalse,
                        _talsalioDescr.RotateParams.AxisParams[1].Min,
                        _talsalioDescr.RotateParams.AxisParams[1].Max,
                        _talsalioDescr.RotateParams.AxisParams[1].Step,
                        _talsalioDescr.RotateParams.AxisParams[1].Default
                    };
            }
            set
            {
                object[] setValue = value as object[];
                if (setValue == null)
                    return;

                if (_talsalioDescr.RotateParams == null)
                    _talsalioDescr.RotateParams = new UldDataItemRotateParams();

                // The same exact-type rules as for the X axis apply: index 0 must be a boxed short
                // and only the value 1 means true.
                _talsalioDescr.RotateParams.AxisParams[1].IsRotatable = (short) setValue[0] == 1;
                _talsalioDescr.RotateParams.AxisParams[1].Min = (double) setValue[1];
                _talsalioDescr.RotateParams.AxisParams[1].Max = (double) setValue[2];
                _talsalioDescr.RotateParams.AxisParams[1].Step = (double) setValue[3];
                _talsalioDescr.RotateParams.AxisParams[1].Default = (double) setValue[4];
            }
        }

        /// <summary>
        /// Stellt die Rotationsparameter für die Z-Achse bereit.
        /// Index 0: IsRotatable
        /// Index 1: Minimum
        /// Index 2: Maximum
        /// Index 3: Step
        /// Index 4: Default
        /// </summary>
        public object ZAxisRotateParams
        {
            get
            {
                // Index 2 of AxisParams is the Z axis; the element layout matches
                // XAxisRotateParams.
                return _talsalioDescr.RotateParams == null
                    ? null
                    : new object[]
                    {
                        _talsalioDescr.RotateParams.AxisParams[2].IsRotatable ? _shortTrue : _shortFalse,
                        _talsalioDescr.RotateParams.AxisParams[2].Min,
                        _talsalioDescr.RotateParams.AxisParams[2].Max,
                        _talsalioDescr.RotateParams.AxisParams[2].Step,
                        _talsalioDescr.RotateParams.AxisParams[2].Default
                    };
            }
            set
            {
                object[] setValue = value as object[];
                if (setValue == null)
                    return;

                if (_talsalioDescr.RotateParams == null)
                    _talsalioDescr.RotateParams = new UldDataItemRotateParams();

                _talsalioDescr.RotateParams.AxisParams[2].IsRotatable = (short) setValue[0] == 1;
                _talsalioDescr.RotateParams.AxisParams[2].Min = (double) setValue[1];
                _talsalioDescr.RotateParams.AxisParams[2].Max = (double) setValue[2];
                _talsalioDescr.RotateParams.AxisParams[2].Step = (double) setValue[3];
                _talsalioDescr.RotateParams.AxisParams[2].Default = (double) setValue[4];
            }
        }

        /// <summary>
        /// Liefert die im Dictionary hinterlegte Attribute.
        /// </summary>
        public object Attributes
        {
            // Only the names are returned; values are read one at a time through GetAttribute.
            get { return _talsalioDescr.Attributes.Keys.ToArray(); }
        }

        /// <summary>
        /// Liefert das Volumen-Format als <see cref="ModelFormat" />.
        /// </summary>
        public int GeometryType
        {
            // The enum value is cast to int because COM clients cannot use the .NET enum type.
            get { return (int) _talsalioDescr.ModelContainer.Format; }
        }

        /// <summary>
        /// Stellt dar, ob das Talsalio-File rotierbar ist oder nicht.<br />
        /// <c>true</c> wenn das Talsalio rotierbar ist, <c>false</c> wenn nicht.
        /// </summary>
        public bool Rotatable
        {
            // Without rotation parameters the model counts as not rotatable.
            get { return _talsalioDescr.RotateParams?.IsRotatable ?? false; }
        }

        /// <summary>
        /// Liefert  die entsprechenen IDs der verwendeten Texturobjekte.
        /// </summary>
        public object UsedTextures
        {
            // GUIDs are sent as strings so COM clients receive an array of BSTRs.
            get { return GetTextureIds().Select(x => x.ToString()).ToArray(); }
        }

        /// <summary>
        /// Gibt die ID-Liste der verwendeten Texturobjekte zurück.
        /// </summary>
        /// <returns>ID-Liste der verwendeten Texturobjekte.</returns>
        private IEnumerable<Guid> GetTextureIds()
        {
            return _talsalioDescr.GetTextureIDs();
        }

        /// <summary>
        /// Lädt eine TALSALIO-Datei aus dem angegebenen Verzeichnis in die Schnittstelle.
        /// </summary>
        /// <param name="fileName">Der Name der Datei.</param>
        public void LoadFile(string fileName)
        {
            // The parent is kept so the new model stays attached to the same owner; a new instance
            // is made so nothing from an earlier load remains.
            var parent = _talsalioDescr.Parent;
            _talsalioDescr = new TalsalioDescr(parent);
            try
            {
                // Any load failure comes out as WrappedCOMException with the original as its inner
                // exception. The model has already been replaced, so after a failure it is the
                // new, partly loaded one.
                _talsalioDescr.LoadFile(fileName);
            }
            catch (Exception exception)
            {
                throw new WrappedCOMException(exception.Message, exception);
            }
        }

        /// <summary>
        /// Speichert eine TALSALIO-Datei an der angebenen Stelle.
        /// </summary>
        /// <param name="fileName">Der Name der Datei.</param>
        public void SaveFile(string fileName)
        {
            // Save errors are not wrapped and reach the caller as they are.
            _talsalioDescr.SaveFile(fileName);
        }


        /// <summary>
        /// Gibt den Wert des Attribute-Schlüssels zurück.
        /// </summary>
        /// <param name="attributeName">Name des gewünschten Attribute-Schlüssels.</param>
        /// <returns>Wert des gewünschten Attribute-Schlüssels.</returns>
        public object GetAttribute(string attributeName)
        {
            // This indexer throws for an unknown name, while TALSALIODescr.GetAttribute returns null in
            // that case.
            return _talsalioDescr.Attributes[attributeName];
        }

        /// <summary>
        /// Setzt den Wert des angegebenen Attribute-Schlüssels.
        /// </summary>
        /// <param name="attributeName">Name des gewünschten Attribute-Schlüssels.</param>
        /// <param name="value">Wert des gewünschten Attribute-Schlüssels.</param>
        public void SetAttribute(string attributeName, object value)
        {
            // Values are always stored as strings through ToString, so a null value throws
            // NullReferenceException.
            if (_talsalioDescr.Attributes.ContainsKey(attributeName))
                _talsalioDescr.Attributes[attributeName] = value.ToString();
            else
                _talsalioDescr.Attributes.Add(attributeName, value.ToString());
        }


        /// <summary>
        /// Speichert die Kollisionsdaten eines TALSALIO-Objekts in einen Safearray.
        /// </summary>
        /// <returns>
        /// Byte Array mit dem 3D_VOLUME.
        /// </returns>
        public object SaveVolumeToSafearray()
        {
            // The model container is serialized into memory and copied out as a byte array for the
            // COM SAFEARRAY.
            using (var stream = new MemoryStream())
            {
                using (var writer = new global::OblaNix.Impl.System.BinaryWriter(stream))
                {
                    _talsalioDescr.ModelContainer.Write(writer);
                    // ToArray is called inside the writer's using block; the stream may be closed
                    // when the writer is disposed.
                    return stream.ToArray();
                }
            }
        }

        /// <summary>
        /// Fügt ein LEO der <see cref="ILightEmittingObject" />-List hinzu.
        /// </summary>
        /// <returns>Das Hinzugefügte LEioObject.</returns>
        public object AddLEODescr()
        {
            // The LEO is created with this model as its parent before it is added, so the returned
            // LEODescr.Parent resolves to it.
            var leo = new LightEmittingObject(_talsalioDescr);
            _talsalioDescr.DataItem.Leos.Add(leo);
            return (LEODescr) leo;
        }

        /// <summary>
        /// ENtfernt ein LEO anhand des Index aus der <see cref="ILightEmittingObject" />-List.
        /// </summary>
        /// <param name="index">Index des zu entfernenden Objektes.</param>
        public void RemoveLEODescrByIndex(int index)
        {
            _talsalioDescr.DataItem.Leos.RemoveAt(index);
        }

        /// <summary>
        /// ENtfernt ein LEO anhand des LEO-Objektes aus der <see cref="ILightEmittingObject" />-List.
        /// </summary>
        /// <param name="leoDescr">Das zu entfernende Objekt.</param>
        public void RemoveLEODescrByObject(object leoDescr)
        {
            // Only an LEODescr is accepted, otherwise InvalidCastException is thrown. Removal
            // works through the wrapped LEO, so a wrapper taken before a reload matches nothing.
            var leo = (LEODescr) leoDescr;
            _talsalioDescr.DataItem.Leos.Remove(leo.Leo);
        }

        /// <summary>
        /// Fügt ein Textulrobjekt hinzu.
        /// </summary>
        /// <returns>Das Hinzugefügte LEioObject.</returns>
        public object AddTextureDescr()
        {
            // The texture is created with the model as its owner and added at once; the returned
            // wrapper shares that instance.
            var texture = new Texture(_talsalioDescr);
            _talsalioDescr.Textures.Add(texture);
            return (TextureDescr) texture;
        }

        /// <summary>
        /// Entfernt ein Textulrobjekt anhand des Index aus der <see cref="ITexture" />-List.
        /// </summary>
        /// <param name="index">Index des zu entfernenden Objektes.</param>
        public void RemoveTextureDescrByIndex(int index)
        {
            _talsalioDescr.Textures.RemoveAt(index);
        }

        /// <summary>
        /// Entfernt ein Texturobjekt anhand des Texturobjektes aus der <see cref="ITexture" />-List.
        /// </summary>
        /// <param name="textureDescrs">Das zu entfernende Objekt.</param>
        public void RemoveTextureDescrByObject(object textureDescrs)
        {
            // The argument must be a TextureDescr; the inner Texture is the key used for removal.
            var textureDescr = (TextureDescr) textureDescrs;
            _talsalioDescr.Textures.Remove(textureDescr.Texture);
        }

        /// <summary>
        /// Lädt einen TALSALIO-Datensatz aus einem SafeArray.
        /// </summary>
        /// <param name="data">Byte-Array mit dem zu ladenden TALSALIO-Datensatz.</param>
        public void LoadSafeArray(ref object data)
        {
            var parent = _talsalioDescr.Parent;
            _talsalioDescr = new TalsalioDescr(parent);
            try
            {
                // A value that is not a byte array is passed to LoadFile as null.
                _talsalioDescr.LoadFile(data as byte[]);
            }
            catch (Exception exception)
            {
                throw new WrappedCOMException(exception.Message, exception);
            }
        }

        /// <summary>
        /// Speichert abgeänderte TALSALIO-Datensätze ins SafeArray.
        /// </summary>
        /// <returns>Geändertes TALSALIO-File als Byte-Array.</returns>
        public object SaveSafeArray()
        {
            return _talsalioDescr.SaveToArray();
        }


        /// <summary>
        /// List aller LeoIDs in diesem Datensatz.
        /// </summary>
        public object LeoIDs
        {
            get { return _talsalioDescr.GetLeoIDs().ToArray(); }
        }


        /// <summary>
        /// Lädt die Volumendaten aus einem SafeArray neu.
        /// </summary>
        /// <param name="data">Byte-Array mit dem zu ladenden TALSALIO-Datensatz.</param>
        public void LoadVolumeFromSafearray(ref object data)
        {
            // The old volume is thrown away before parsing, so if the data is bad the model keeps
            // an empty container and not the previous geometry.
            _talsalioDescr.ModelContainer = new ModelDataContainer();
            try
            {
                _talsalioDescr.ModelContainer.SetModelFile(data as byte[]);
            }
            catch (Exception ex)
            {
                throw new WrappedCOMException(ex.Message, ex);
            }
        }
        public void Dispose()
        {
            _talsalioDescr?.Dispose();
        }
    }
}
