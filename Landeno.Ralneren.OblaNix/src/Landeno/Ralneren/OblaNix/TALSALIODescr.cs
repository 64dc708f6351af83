using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OblaNix.Abstract;
using OblaNix.Abstract._3DModel;
using OblaNix.Abstract.LEO;
using OblaNix.Impl;
using OblaNix.Impl._3DModel;
using OblaNix.Impl.LEO;
using OblaNix.Impl.MathTypes;
using OblaNix.Impl.Previews;
using OblaNix.Impl.System;
using OblaNix.Impl.Textures;
using OblaNixLegacy.Impl.Exceptions;
using OblaNixLegacy.Impl.Utils;

namespace Landeno.Ralneren.OblaNix
{
    /// <summary>
    /// Instanzierbare Klasse <c>TALSALIODescrClass.</c><br />
    /// Diese Klasse ist eine Wrapper-Klasse für eine Talsalio-Datei und erlaubt auf einfache Art und Weise Eigenschaften zu verändern
    /// und auszulesen.<br />
    /// </summary>
    /// <code>
    ///     ' VB.NET:
    ///     '.Net
    ///     Dim mydescr As TALSALIODescr
    ///     mydescr = New TALSALIODescr
    ///     mydescr.LoadFile("Desk.talsalio")
    ///     '' FRX
    ///     Dim mydescr 'As TALSALIODescr
    ///     Set mydescr = CreateObject("OblaNix.TALSALIODescr")
    ///     mydescr_frx.LoadFile ("spot_North_Spot_8.talsalio")
    /// </code>
    public class TALSALIODescr : IM3DDescr5, IM3DDescr4, IM3DDescr3, IM3DDescr2, IM3DDescr, IDisposable
    {
        /// <summary>
        /// Internal so other wrappers in this assembly can reach the wrapped model. It is replaced
        /// on every load.
        /// </summary>
        internal IM3dDescr TalsalioDescr;

        /// <summary>
        /// implizite Konvertierung einer TalsalioDescr-Instanz in eine TALSALIODescr-Instanz.<br />
        /// Wird benötigt, damit die TALSALIODescr-Instanz an der richtigen Stelle innerhalb UsedFeatureCheck des AddinLibraries
        /// wieder zu einem TalsalioDescr konvertiert werden kann.
        /// </summary>
        /// <param name="talsalioDescr"></param>
        public static implicit operator TALSALIODescr(TalsalioDescr talsalioDescr)
        {
            return new TALSALIODescr(talsalioDescr);
        }

        /// <summary>
        /// Standardkonstruktor der TALSALIODescr-Klasse.
        /// </summary>
        public TALSALIODescr()
        {
            TalsalioDescr = new TalsalioDescr();
        }

        /// <summary>
        /// Adapterkonstruktor, erstellt eine TALSALIODescr-Instanz aus einer TalsalioDescr-Instanz.<br />
        /// </summary>
        /// <param name="talsaLioDescr">Von anderer Instanz zu erstellende Talsalio-Instanz</param>
        private TALSALIODescr(IM3dDescr talsaLioDescr)
        {
            TalsalioDescr = talsaLioDescr;
        }


        /// <summary>
        /// Stellt den Namen zur Verfügung.<br />
        /// Zulässige Werte für Name:<br></br>
        /// Einer Zeichenkette
        /// </summary>
        public string Name
        {
            get { return TalsalioDescr.Name; }
            set { TalsalioDescr.Name = value; }
        }

        /// <summary>
        /// Liefert die LEODescr als separates Array.
        /// </summary>
        public object LEODescrs
        {
            // Unlike DataItemDescr, this does not check DataItem for null.
            get
            {
                return
                    new StaticCollection(
                        TalsalioDescr.DataItem.Leos.Cast<LightEmittingObject>()
                            .Select(x => (LEODescr) x)
                            .Cast<ILEODescr>().ToArray());
            }
        }

        /// <summary>
        /// Liefert die TextureDescr als separates Array.
        /// </summary>
        public object TextureDescrs
        {
            get
            {
                return new StaticCollection(
                    TalsalioDescr.Textures.Select(x => (TextureDescr) (Texture) x).Cast<ITextureDescr>().ToArray());
            }
        }

        /// <summary>
        /// Liefert die Vorschaubilder als separates Array.
        /// </summary>
        public object Previews
        {
            get
            {
                // Each preview is wrapped in a new PreviewDescr over the same Preview instance.
                return
                    new StaticCollection(
                        TalsalioDescr.Previews.Select(x => (PreviewDescr) (Preview) x).Cast<IPreview>().ToArray());
            }
        }

        /// <summary>
        /// Liefert die Versionsnummer des Datenformats in der geladenen TALSALIO-Datei als ganzzahligen Wert.
        /// </summary>
        public int Version
        {
            get { return TalsalioDescr.GetVersion(); }
        }

        /// <summary>
        /// Stellt die Größe der TALSALIO-Datei zur Verfügung.
        /// </summary>
        public object Size
        {
            get
            {
                // Size here is the DataItem size, whereas DataItemDescr.Size uses
                // Transformation.Size.
                return new object[] {TalsalioDescr.DataItem.Size.X, TalsalioDescr.DataItem.Size.Y, TalsalioDescr.DataItem.Size.Z};
            }
            set
            {
                TalsalioDescr.DataItem.Size = new Vector3D(value as object[]);
            }
        }


        /// <summary>
        /// Liefert die im Dictionary hinterlegte Attribute.
        /// </summary>
        public object Attributes
        {
            get { return TalsalioDescr.Attributes.Keys.ToArray(); }
        }

        /// <summary>
        /// Liefert das Volumen-Format als <see cref="ModelFormat" />.
        /// </summary>
        public int GeometryType
        {
            get { return (int) TalsalioDescr.ModelContainer.Format; }
        }


        /// <summary>
        /// Liefert  die entsprechenen IDs der verwendeten Texturobjekte.
        /// </summary>
        public object UsedTextures
        {
            get { return GetTextureIds().Select(guid => guid.ToString()).ToArray(); }
        }

        /// <summary>
        /// Gibt die ID-Liste der verwendeten Texturobjekte zurück.
        /// </summary>
        /// <returns>ID-Liste der verwendeten Texturobjekte.</returns>
        private IEnumerable<Guid> GetTextureIds()
        {
            return TalsalioDescr.GetTextureIDs();
        }


        /// <summary>
        /// Lädt eine TALSALIO-Datei aus dem angegebenen Verzeichnis in die Schnittstelle.
        /// </summary>
        /// <param name="filename">Der Name der Datei.</param>
        public void LoadFile(string filename)
        {
            var parent = TalsalioDescr.Parent;
            TalsalioDescr = new TalsalioDescr(parent);
            try
            {
                TalsalioDescr.LoadFile(filename);
            }
            catch (Exception exception)
            {
                throw new WrappedCOMException(exception.Message, exception);
            }
        }

        /// <summary>
        /// Speichert eine TALSALIO-Datei an der angebenen Stelle.
        /// </summary>
        /// <param name="filename">Der Name der Datei.</param>
        public void SaveFile(string filename)
        {
            TalsalioDescr.SaveFile(filename);
        }


        /// <summary>
        /// Gibt den Wert des Attribute-Schlüssels zurück.
        /// </summary>
        /// <param name="attributeName">Name des gewünschten Attribute-Schlüssels.</param>
        /// <returns>Wert des gewünschten Attribute-Schlüssels.</returns>
        public object GetAttribute(string attributeName)
        {
            // An unknown name returns null, which reaches COM callers as an empty VARIANT.
            return TalsalioDescr.Attributes.ContainsKey(attributeName) ? TalsalioDescr.Attributes[attributeName] : null;
        }

        /// <summary>
        /// Setzt den Wert des angegebenen Attribute-Schlüssels.
        /// </summary>
        /// <param name="attributeName">Name des gewünschten Attribute-Schlüssels.</param>
        /// <param name="value">Wert des gewünschten Attribute-Schlüssels.</param>
        public void SetAttribute(string attributeName, ref object value)
        {
            // The value is passed by ref to fit the COM signature but is not written back. It is
            // stored as a string, and a null value throws.
            if (TalsalioDescr.Attributes.ContainsKey(attributeName))
                TalsalioDescr.Attributes[attributeName] = value.ToString();
            else
                TalsalioDescr.Attributes.Add(attributeName, value.ToString());
        }


        /// <summary>
        /// Speichert die Kollisionsdaten eines TALSALIO-Objekts in einen Safearray.
        /// </summary>
        /// <returns>
        /// Byte Array mit dem 3D_VOLUME.
        /// </returns>
        public object SaveVolumeToSafearray()
        {
            // The volume is serialized into memory and returned as a byte array.
            using (var stream = new MemoryStream())
            {
                using (var writer = new global::OblaNix.Impl.System.BinaryWriter(stream))
                {
                    TalsalioDescr.ModelContainer.Write(writer);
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
            var leo = new LightEmittingObject(TalsalioDescr);
            TalsalioDescr.DataItem.Leos.Add(leo);
            return (LEODescr) leo;
        }

        /// <summary>
        /// ENtfernt ein LEO anhand des Index aus der <see cref="ILightEmittingObject" />-List.
        /// </summary>
        /// <param name="index">Index des zu entfernenden Objektes.</param>
        public void RemoveLEODescrByIndex(int index)
        {
            TalsalioDescr.DataItem.Leos.RemoveAt(index);
        }

        /// <summary>
        /// ENtfernt ein LEO anhand des LEO-Objektes aus der <see cref="ILightEmittingObject" />-List.
        /// </summary>
        /// <param name="leoDescr">Das zu entfernende Objekt.</param>
        public void RemoveLEODescrByObject(object leoDescr)
        {
            // The cast throws InvalidCastException for objects that are not an LEODescr; unknown
            // LEOs are skipped without error.
            TalsalioDescr.DataItem.Leos.Remove(((LEODescr) leoDescr).Leo);
        }

        /// <summary>
        /// Fügt ein Textulrobjekt hinzu.
        /// </summary>
        /// <returns>Das Hinzugefügte LEioObject.</returns>
        public object AddTextureDescr()
        {
            var texture = new Texture(TalsalioDescr);
            TalsalioDescr.Textures.Add(texture);
            return (TextureDescr) texture;
        }

        /// <summary>
        /// Entfernt ein Textulrobjekt anhand des Index aus der <see cref="ITexture" />-List.
        /// </summary>
        /// <param name="index">Index des zu entfernenden Objektes.</param>
        public void RemoveTextureDescrByIndex(int index)
        {
            TalsalioDescr.Textures.RemoveAt(index);
        }

        /// <summary>
        /// Entfernt ein Texturobjekt anhand des Texturobjektes aus der <see cref="ITexture" />-List.
        /// </summary>
        /// <param name="textureDescr">Das zu entfernende Objekt.</param>
        public void RemoveTextureDescrByObject(object textureDescr)
        {
            TalsalioDescr.Textures.Remove(((TextureDescr) textureDescr).Texture);
        }


        /// <summary>
        /// Fügt ein Preview der <see cref="IPreview" />-List hinzu.
        /// </summary>
        /// <returns>Das Hinzugefügte Preview-Object.</returns>
        public object AddPreview()
        {
            // Unlike LEOs and textures, a preview is created without a parent reference.
            var preview = new Preview();
            TalsalioDescr.Previews.Add(preview);
            return (PreviewDescr) preview;
        }

        /// <summary>
        /// ENtfernt ein Preview anhand des Index aus der <see cref="IPreview" />-List.
        /// </summary>
        /// <param name="index">Index des zu entfernenden Objektes.</param>
        public void RemovePreviewByIndex(int index)
        {
            TalsalioDescr.Previews.RemoveAt(index);
        }

        /// <summary>
        /// ENtfernt ein Preview anhand des Preview-Objektes aus der <see cref="IPreview" />-List.
        /// </summary>
        /// <param name="preview">Das zu entfernende Objekt.</param>
        public void RemovePreviewByObject(object preview)
        {
            TalsalioDescr.Previews.Remove(((PreviewDescr) preview).Preview);
        }


        /// <summary>
        /// Importiert einen TALSALIO aus einer Datei und legt ihn in dieser Instanz ab.
        /// </summary>
        /// <param name="filename"></param>
        public void ImportFile(string filename)
        {
            // Same behavior as LoadFile: a new model under the old parent, with load errors
            // wrapped for COM.
            var parent = TalsalioDescr.Parent;
            TalsalioDescr = new TalsalioDescr(parent);
            try
            {
                TalsalioDescr.LoadFile(filename);
            }
            catch (Exception exception)
            {
                throw new WrappedCOMException(exception.Message, exception);
            }
        }

        /// <summary>
        /// Lädt einen TALSALIO-Datensatz aus einem SafeArray.
        /// </summary>
        /// <param name="data">Byte-Array mit dem zu ladenden TALSALIO-Datensatz.</param>
        public void LoadSafeArray(ref object data)
        {
            var parent = TalsalioDescr.Parent;
            TalsalioDescr = new TalsalioDescr(parent);
            try
            {
                // The ref object overload serves COM callers and the byte[] overload serves .NET
                // callers; data that is not a byte array arrives as null.
                TalsalioDescr.LoadFile(data as byte[]);
            }
            catch (Exception exception)
            {
                throw new WrappedCOMException(exception.Message, exception);
            }
        }

        /// <summary>
        /// Lädt einen TALSALIO-Datensatz aus einem SafeArray.
        /// </summary>
        /// <param name="data">Byte-Array mit dem zu ladenden TALSALIO-Datensatz.</param>
        public void LoadSafeArray(byte[] data)
        {
            var parent = TalsalioDescr.Parent;
            TalsalioDescr = new TalsalioDescr(parent);
            try
            {
                TalsalioDescr.LoadFile(data);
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
            return TalsalioDescr.SaveToArray();
        }


        /// <summary>
        /// List aller LeoIDs in diesem Datensatz.
        /// </summary>
        public object LeoIDs
        {
            get { return TalsalioDescr.GetLeoIDs().ToArray(); }
        }


        /// <summary>
        /// Lädt die Volumendaten aus einem SafeArray neu.
        /// </summary>
        /// <param name="data">Byte-Array mit dem zu ladenden TALSALIO-Datensatz.</param>
        public void LoadVolumeFromSafearray(ref object data)
        {
            // The container is replaced before loading, so a failed load leaves an empty volume.
            TalsalioDescr.ModelContainer = new ModelDataContainer();
            try
            {
                TalsalioDescr.ModelContainer.SetModelFile(data as byte[]);
            }
            catch (Exception ex)
            {
                throw new WrappedCOMException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Lädt die Volumendaten aus einem SafeArray neu.
        /// </summary>
        /// <param name="data">Byte-Array mit dem zu ladenden TALSALIO-Datensatz.</param>
        public void LoadVolumeFromSafearray(object data)
        {
            TalsalioDescr.ModelContainer = new ModelDataContainer();
            try
            {
                TalsalioDescr.ModelContainer.SetModelFile(data as byte[]);
            }
            catch (Exception ex)
            {
                throw new WrappedCOMException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Ändert die Farben im Volumen der Talsalio-Datei.
        /// </summary>
        /// <param name="oldColor">Die zu entfernende Farbe 0xAARRGGBB</param>
        /// <param name="newColor">Die zu verwendende Farbe 0xAARRGGBB</param>
        public void ChangeColor(uint oldColor, uint newColor)
        {
            // Colors use the 0xAARRGGBB layout, for example 0xFFFF0000 for opaque red.
            TalsalioDescr.ChangeColor(oldColor, newColor);
        }

        /// <summary>
        /// Klasse zum Dispose nutzen.
        /// </summary>
        public void Dispose()
        {
            // The wrapped model is disposed, and wrappers that share it become unusable.
            TalsalioDescr?.Dispose();
        }
    }
}
