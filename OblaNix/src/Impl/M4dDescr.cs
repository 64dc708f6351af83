/*
 * Reads and writes a compound-file document whose root holds an Attributes stream, a Previews
 * storage and a DataItems storage. Each DataItemN storage is loaded into a TalsalioDescr, and a
 * DataItemDirectory stream maps DataItem keys to item names. Loading fills the base class's memory
 * stream from a file or byte array, reopens it in update mode and walks the root with LoadArticle,
 * which dispatches to the attribute, preview and data-item loaders. Saving runs SerializeData to
 * rewrite attributes, data items and previews, then either commits and shrinks the loaded stream
 * or saves a newly created file, as _isNew decides.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OblaNix.Abstract;
using OblaNix.Abstract.CompoundFile;
using OblaNix.Abstract.System;
using OblaNix.CompoundFile;
using OblaNix.Exceptions;
using OblaNix.Extensions;
using OpenMcdf;

namespace OblaNix.Impl
{
    public class M4dDescr : CompoundBase, IM4dDescr
    {
        /// <summary>
        /// Maps each "DataItemN" key to that item's name; it is filled from DataItemDirectory on
        /// load and rebuilt from DataItems on every save.
        /// </summary>
        private Dictionary<string, string> _dataItemAttributes;
        public string FileName { get; set; }
        public IList<IM3dDescr> DataItems { get; set; }

        public M4dDescr()
        {
            // A default instance starts with an empty version 3 compound file that recycles
            // sectors and erases freed ones.
            _file = new CompoundFile.CompoundFile(CFSVersion.Ver_3, CFSConfiguration.SectorRecycle | CFSConfiguration.EraseFreeSectors);
            DataItems = new List<IM3dDescr>();
            _dataItemAttributes = new Dictionary<string, string>();
        }

        /// <summary>
        /// Chaining to this() creates the lists before the visit, since LoadArticle adds to
        /// DataItems and _dataItemAttributes; unlike LoadFile, no validity or empty check follows.
        /// </summary>
        public M4dDescr(ICFStorage storage) : this()
        {
            storage.VisitEntriesSafe(LoadArticle);
        }

        /// <summary>
        /// Marks the file as new so SaveFile and SaveToArray use Save instead of Commit; DataItems
        /// and previews already held are not cleared and are written into the new file on the next
        /// save.
        /// </summary>
        public void CreateNewM4D()
        {
            _isNew = true;
            _file = new CompoundFile.CompoundFile(CFSVersion.Ver_3, CFSConfiguration.SectorRecycle | CFSConfiguration.EraseFreeSectors);
        }

        public void LoadFile(string fileName)
        {
            FileName = fileName;
            LoadFileIntoStream(fileName);
            LoadFile();
        }

        public void LoadFile(byte[] data)
        {
            LoadBytesIntoStream(data);
            LoadFile();
        }

        /// <summary>
        /// State is reset first so a second load does not append to the previous document's items.
        /// </summary>
        private void LoadFile()
        {
            _isNew = false;
            DataItems.Clear();
            _dataItemAttributes.Clear();
            // Opening in Update mode over the same memory stream lets a later Commit write changes
            // back into that stream.
            _file = new CompoundFile.CompoundFile(_memoryStream, CFSUpdateMode.Update, CFSConfiguration.SectorRecycle | CFSConfiguration.EraseFreeSectors);
            _file.RootStorage.VisitEntriesSafe(LoadArticle);
            // After the visit, the load fails if the base's validity flag is still false, then if
            // no data item storage was found; items read before the throw stay in DataItems.
            if (!_isValid)
            {
                throw new InvalidM4DException("File does not contain an M4D");
            }

            if (!DataItems.Any())
            {
                throw new MissingDataItemsException("M4D does not contain any dataitem");
            }
        }

        /// <summary>
        /// The root comes from the argument, then from the current file, then from a new version 3
        /// file marked as new; sections are written as attributes, then data items, then previews.
        /// </summary>
        public void SerializeData(ICFStorage root = null)
        {
            if (root == null)
            {
                root = _file?.RootStorage;
            }

            if (root == null)
            {
                _file = new CompoundFile.CompoundFile(CFSVersion.Ver_3, CFSConfiguration.SectorRecycle | CFSConfiguration.EraseFreeSectors);
                _isNew = true;
                root = _file.RootStorage;
            }

            SaveAttributes(root);
            SaveDataItems(root);
            SavePreviews(root);
        }

        private void SaveDataItems(ICFStorage root)
        {
            // Removing the old storage first drops entries left from a loaded file: a file read
            // with three items and saved with two would otherwise keep DataItem2. With no items
            // the storage stays deleted.
            root.DeleteSafely("DataItems");

            if (DataItems == null || !DataItems.Any())
            {
                return;
            }

            var dataItemsStorage = root.GetOrAddStorage("DataItems");
            _dataItemAttributes.Clear();
            SaveDataItem(dataItemsStorage);
        }

        private void SaveDataItem(ICFStorage storage)
        {
            // Every entry of DataItems must be a TalsalioDescr, or the Cast throws when ToList
            // enumerates it; item i goes to sub-storage "DataItem" + i and its name into
            // _dataItemAttributes.
            var dataItems = DataItems.Cast<TalsalioDescr>().ToList();
            for (var i = 0; i < dataItems.Count; i++)
            {
                var dataItem = dataItems[i];
                var index = DataItems.IndexOf(dataItem);
                _dataItemAttributes.Add("DataItem" + index, dataItem.Name);
                var subStorage = storage.GetOrAddStorage("DataItem" + index);
                dataItem.SerializeData(subStorage);
            }

            // DataItemDirectory holds a 32-bit count, then a key string and a value string per
            // entry; two items named A and B give 2, DataItem0, A, DataItem1, B. The bytes are
            // built in a MemoryStream and copied across before the writer's disposal closes that
            // MemoryStream.
            using (var stream = storage.GetOrAddStream("DataItemDirectory"))
            {
                using (var mem = new MemoryStream())
                {
                    using (IBinaryWriter writer = new Impl.System.BinaryWriter(mem))
                    {
                        writer.Write(_dataItemAttributes.Count);
                        for (var i = 0; i < _dataItemAttributes.Count; i++)
                        {
                            writer.WriteUldString(_dataItemAttributes.ElementAt(i).Key);
                            writer.WriteUldString(_dataItemAttributes.ElementAt(i).Value);
                        }

                        mem.CloneInto(stream);
                    }
                }
            }
        }

        /// <summary>
        /// A loaded file is committed into the memory stream, compacted and written to FileName
        /// whole; a new file is saved straight to FileName.
        /// </summary>
        private void SaveFile()
        {
            SerializeData();
            if (!_isNew)
            {
                _file.Commit();
                global::OpenMcdf.CompoundFile.ShrinkCompoundFile(_memoryStream);
                File.WriteAllBytes(FileName, _memoryStream.ToArray());
                return;
            }

            _file.Save(FileName);
        }

        public void SaveFile(string fileName)
        {
            FileName = fileName;
            SaveFile();
        }

        /// <summary>
        /// Same two paths as SaveFile but returning bytes; a new file is saved into a temporary
        /// MemoryStream and that copy is returned.
        /// </summary>
        public byte[] SaveToArray()
        {
            SerializeData();
            if (!_isNew)
            {
                _file.Commit();
                global::OpenMcdf.CompoundFile.ShrinkCompoundFile(_memoryStream);
            }
            else
            {
                using (var ms = new MemoryStream())
                {
                    _file.Save(ms);
                    return ms.ToArray();
                }
            }

            // A loaded file returns what the memory stream holds after the commit and shrink.
            return _memoryStream.ToArray();
        }

        /// <summary>
        /// Dispatches one root entry by name; any name other than the three handled ones aborts the
        /// load with InvalidM4DException.
        /// </summary>
        private void LoadArticle(ICFItem obj)
        {
            switch (obj.Name)
            {
                case "Attributes":
                    using (var stream = ((ICFStream) obj).AsStreamCopy())
                        LoadAttributes(stream);
                    break;
                case "Previews":
                    var previewsStorage = (ICFStorage) obj;
                    LoadPreviewsStorage(previewsStorage);
                    break;
                case "DataItems":
                    var dataItemsStorage = (ICFStorage) obj;
                    // Each child of DataItems is passed with its parent storage so it can be
                    // fetched by name.
                    dataItemsStorage.VisitEntriesSafe(x => { LoadDataItems(dataItemsStorage, x); });
                    break;
                default:
                    throw new InvalidM4DException("Unknown entry");
            }
        }

        private void LoadDataItems(ICFStorage storage, ICFItem dataItem)
        {
            // The exact DataItemDirectory match must come before the StartsWith test, because that
            // name also begins with "DataItem" and would otherwise be loaded as an item.
            if (dataItem.Name.Equals("DataItemDirectory"))
            {
                using (var stream = storage.GetStream(dataItem.Name).AsStreamCopy())
                {
                    using (IBinaryReader reader = new Impl.System.BinaryReader(stream))
                    {
                        LoadDataItemAttributes(reader);
                    }
                }
            }
            else if (dataItem.Name.StartsWith("DataItem"))
            {
                // The item is added only after all of its sub-entries have loaded, so a throw
                // inside leaves it out of DataItems.
                var talsalio = new TalsalioDescr(this);
                LoadDataItemDirectory(storage, dataItem, talsalio);
                DataItems.Add(talsalio);
            }
            else
            {
                throw new ParsingException("Unknown entry");
            }
        }

        /// <summary>
        /// Visits every entry of one DataItemN storage into the given item, then counts the storage
        /// in _readEntries.
        /// </summary>
        private void LoadDataItemDirectory(ICFStorage storage, ICFItem dataItem, TalsalioDescr talsalio)
        {
            var dataItemStorage = storage.GetStorage(dataItem.Name);
            dataItemStorage.VisitEntriesSafe(x => { LoadDataItem(dataItemStorage, x, talsalio); });
            _readEntries++;
        }

        /// <summary>
        /// Routes each known entry to the matching TalsalioDescr loader with a copy of the stream
        /// that is disposed after the call; TextureMan is a storage whose children go to
        /// LoadTextures one by one, and any other name throws InvalidM4DException.
        /// </summary>
        private void LoadDataItem(ICFStorage storage, ICFItem dataItem, TalsalioDescr talsalio)
        {
            switch (dataItem.Name)
            {
                case "Attributes":
                    var attributesStream = storage.GetStream(dataItem.Name).AsStreamCopy();
                    talsalio.LoadAttributes(attributesStream);
                    attributesStream.Dispose();
                    break;
                case "SATVolume":
                    var satVolumeStream = storage.GetStream(dataItem.Name).AsStreamCopy();
                    talsalio.LoadModel(satVolumeStream);
                    satVolumeStream.Dispose();
                    break;
                case "RotateParams":
                    var rotateParamsStream = storage.GetStream(dataItem.Name).AsStreamCopy();
                    talsalio.LoadRotateParams(rotateParamsStream);
                    rotateParamsStream.Dispose();
                    break;
                case "TransformationData":
                    var transformationDataStream = storage.GetStream(dataItem.Name).AsStreamCopy();
                    talsalio.LoadTransformationData(transformationDataStream);
                    transformationDataStream.Dispose();
                    break;
                case "LightEmittingObjData":
                    var lightEmittingObjDataStream = storage.GetStream(dataItem.Name).AsStreamCopy();
                    var version = talsalio.GetVersion();
                    // A version of 0 is replaced by 65536 before loading; any other value reaches
                    // LoadLightEmittingObjData unchanged.
                    if (version == 0)
                    {
                        version = 65536;
                    }

                    talsalio.LoadLightEmittingObjData(lightEmittingObjDataStream, version);
                    lightEmittingObjDataStream.Dispose();
                    break;
                case "TextureMan":
                    var textureStorage = storage.GetStorage(dataItem.Name);
                    textureStorage.VisitEntriesSafe(x => { talsalio.LoadTextures(textureStorage, x); });
                    break;
                default:
                    throw new InvalidM4DException("Unknown entry");
            }
        }

        /// <summary>
        /// The count is read as unsigned; zero returns before the parse check and before
        /// _readEntries is counted. Dictionary.Add throws on a repeated key.
        /// </summary>
        private void LoadDataItemAttributes(IBinaryReader reader)
        {
            var amount = reader.ReadUInt32();
            if (amount == 0)
            {
                return;
            }

            for (var i = 0; i < amount; i++)
            {
                var key = reader.ReadUldString();
                var value = reader.ReadUldString();
                _dataItemAttributes.Add(key, value);
                // Names are matched by position: entry i renames DataItems[i], and only items
                // already loaded when the directory is read get a name.
                if (i < DataItems.Count)
                {
                    DataItems[i].Name = value;
                }
            }

            reader.CheckForParsingError();
            _readEntries++;
        }
    }
}
