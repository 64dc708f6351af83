/*
 * Reads and writes a document kept as a compound file whose root holds named entries for
 * attributes, model geometry, rotate parameters, transformation, light-emitting data, previews and
 * a texture storage. Loading copies a file or byte array into the inherited buffer and opens a
 * compound file over it. Each root entry is then sent by name to a reader that fills a property
 * and counts the entry; an unknown name throws, and so does a load that counts nothing. Saving
 * writes each property to its entry, or deletes the entry when the property is null. It then
 * either commits and shrinks the loaded buffer or saves a newly created file. The SAT text and the
 * texture list can also be queried for IDs, and Huddle material colors can be swapped.
 */
using OblaNix.Abstract;
using OblaNix.Abstract._3DModel;
using OblaNix.Abstract.Attributes;
using OblaNix.Abstract.CompoundFile;
using OblaNix.Abstract.DataItem;
using OblaNix.Abstract.RalneRen;
using OblaNix.Abstract.Enums;
using OblaNix.Abstract.MathTypes;
using OblaNix.Abstract.System;
using OblaNix.Abstract.Textures;
using OblaNix.CompoundFile;
using OblaNix.Constants;
using OblaNix.Exceptions;
using OblaNix.Impl._3DModel;
using OblaNix.Impl.DataItem;
using OblaNix.Impl.RalneRen;
using OblaNix.Impl.MathTypes;
using OblaNix.Impl.System;
using OblaNix.Impl.Textures;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System;
using OblaNix.Extensions;
using BinaryReader = OblaNix.Impl.System.BinaryReader;
using BinaryWriter = OblaNix.Impl.System.BinaryWriter;

namespace OblaNix.Impl
{
  /// <summary>
  /// One TALSALIO document: attributes, model geometry, rotation, transformation, light-emitting data,
  /// previews and textures, each kept as a named entry of a compound file.
  /// </summary>
  public class TalsalioDescr : CompoundBase, Abstract.IM3dDescr
  {
    /// <summary>
    /// Matches five whitespace-separated tokens followed by a run of digits; GetLeoIDs reads the
    /// digits from the last group.
    /// </summary>
    readonly Regex _lesRegex;
    /// <summary>
    /// Matches six whitespace-separated tokens followed by a brace-wrapped token; GetTextureIDs
    /// parses that last group as a Guid.
    /// </summary>
    readonly Regex _textureRegex;

    public Abstract.IM4dDescr Parent { get; set; }

    public string FileName { get; set; }

    public string Name { get; set; }

    public IModelDataContainer ModelContainer { get; set; }

    public IUldDataItemRotateParams RotateParams { get; set; }

    public ITransformation Transformation { get; set; }

    public IDataItem DataItem { get; set; }

    public global::System.Collections.Generic.IList<ITexture> Textures { get; set; }

    /// <summary>
    /// Constructor
    /// </summary>
    public TalsalioDescr()
    {
      Textures = new List<ITexture>();
      _textureRegex = new Regex("(\\S*)\\s(\\S*)\\s(\\S*)\\s(\\S*)\\s(\\S*)\\s(\\S*)\\s({\\S*})", RegexOptions.Multiline);
      _lesRegex = new Regex("(\\S*)\\s(\\S*)\\s(\\S*)\\s(\\S*)\\s(\\S*)\\s(\\d+)", RegexOptions.Multiline);
    }

    public TalsalioDescr(Abstract.IM4dDescr parent) : this() => Parent = parent;

    public TalsalioDescr(ICFStorage storage) : this()
    {
      // Entries are read straight from the given storage, so _file stays null and a later
      // SerializeData without a root creates a new compound file.
      storage.VisitEntriesSafe(LoadArticle, false);
    }

    /// <summary>
    /// Creates a new TALSALIO document
    /// </summary>
    public void CreateNewTALSALIO()
    {
      // _isNew makes SaveFile and SaveToArray save _file directly rather than commit into the
      // buffer.
      _file = new CompoundFile.CompoundFile(OpenMcdf.CFSVersion.Ver_3, OpenMcdf.CFSConfiguration.SectorRecycle | OpenMcdf.CFSConfiguration.EraseFreeSectors);
      _isNew = true;
    }

    /// <summary>
    /// Load a TALSALIO file contents
    /// </summary>
    public void LoadFile(string fileName)
    {
      FileName = fileName;
      // The whole file is read into memory, so the compound file works on the buffer, and saving
      // writes a new byte array back to FileName.
      LoadFileIntoStream(fileName);
      LoadFile();
    }

    void LoadFile()
    {
      _isNew = false;
      // Update mode over the buffer lets Commit write changes back into _memoryStream.
      _file = new CompoundFile.CompoundFile(_memoryStream, OpenMcdf.CFSUpdateMode.Update, OpenMcdf.CFSConfiguration.SectorRecycle | OpenMcdf.CFSConfiguration.EraseFreeSectors);
      _file.RootStorage.VisitEntriesSafe(LoadArticle, false);

      if (_isValid)
      {
        return;
      }

      throw new InvalidTALSALIOException("File does not contain an TALSALIO");
    }

    public void LoadFile(byte[] data)
    {
      LoadBytesIntoStream(data);
      LoadFile();
    }

    /// <summary>
    /// Writes the data onto a stream
    /// </summary>
    public void SerializeData(ICFStorage root = null)
    {
      if (root == null)
      {
        root = _file?.RootStorage;
      }

      if (root == null)
      {
        // With neither a given root nor an open file, a new file is created so documents built in
        // memory can still be serialized.
        _file = new CompoundFile.CompoundFile(OpenMcdf.CFSVersion.Ver_3, OpenMcdf.CFSConfiguration.SectorRecycle | OpenMcdf.CFSConfiguration.EraseFreeSectors);
        _isNew = true;
        root = _file.RootStorage;
      }

      // Every serialized root gets the fixed DefaultGuid as its class id.
      root.Clsid = DefaultGuid;
      SaveAttributes(root);

      // Each Save step deletes its entry when the property is null, so a value cleared after
      // loading does not survive in the file.
      SaveModel(root);

      SaveRotateParams(root);
      SaveTransformations(root);
      SaveLightEmittingObjData(root);
      SavePreviews(root);
      SaveTextures(root);
    }

    void SaveModel(ICFStorage root)
    {
      if (ModelContainer == null)
      {
        root.DeleteSafely("SATVolume");
        return;
      }

      using (Stream s = root.GetOrAddStream("SATVolume"))
      using (MemoryStream ms = new MemoryStream())
      using (IBinaryWriter writer = new BinaryWriter(ms))
      {
        ModelContainer.Write(writer);
        ms.CloneInto(s);
      }
    }

    void SaveTextures(ICFStorage root)
    {
      // The texture storage is rebuilt from scratch, so textures removed from the list leave no
      // old storages behind; children are named Texture0, Texture1 and so on in list order.
      root.DeleteSafely("TextureMan");

      if (Textures is null || !Textures.Any())
      {
        return;
      }

      ICFStorage texMan = root.GetOrAddStorage("TextureMan");
      int count = 0;
      for (int index = 0; index < Textures.Count; ++index)
      {
        Textures[index].Save(texMan.GetOrAddStorage("Texture" + count++.ToString(CultureInfo.InvariantCulture)));
      }
    }

    void SaveLightEmittingObjData(ICFStorage root)
    {
      if (DataItem is null)
      {
        root.DeleteSafely("LightEmittingObjData");
        return;
      }

      using (Stream s = root.GetOrAddStream("LightEmittingObjData"))
      using (MemoryStream ms = new MemoryStream())
      using (IBinaryWriter writer = new BinaryWriter(ms))
      {
        DataItem.Write(writer);
        ms.CloneInto(s);
      }
    }

    void SaveTransformations(ICFStorage root)
    {
      if (Transformation == null)
      {
        root.DeleteSafely("TransformationData");
        return;
      }

      using (Stream s = root.GetOrAddStream("TransformationData"))
      using (MemoryStream ms = new MemoryStream())
      using (IBinaryWriter writer = new BinaryWriter(ms))
      {
        Transformation.Write(writer);
        ms.CloneInto(s);
      }
    }

    void SaveRotateParams(ICFStorage root)
    {
      if (RotateParams == null)
      {
        root.DeleteSafely("RotateParams");
        return;
      }

      using (Stream s = root.GetOrAddStream("RotateParams"))
      using (MemoryStream ms = new MemoryStream())
      using (IBinaryWriter writer = new BinaryWriter(ms))
      {
        RotateParams.Write(writer);
        ms.CloneInto(s);
      }
    }

    void SaveFile()
    {
      // Serialize data into _file object
      SerializeData();

      // A loaded document is committed into the buffer and shrunk to drop free sectors before the
      // bytes are written to FileName.
      if (!_isNew)
      {
        _file.Commit();
        OpenMcdf.CompoundFile.ShrinkCompoundFile(_memoryStream);
        File.WriteAllBytes(FileName, _memoryStream.ToArray());
        return;
      }

      _file.Save(FileName);
    }

    /// <summary>
    /// Save TALSALIO file contents
    /// </summary>
    public void SaveFile(string fileName)
    {
      FileName = fileName;
      SaveFile();
    }

    public byte[] SaveToArray()
    {
      SerializeData();
      if (!_isNew)
      {
        _file.Commit();
        OpenMcdf.CompoundFile.ShrinkCompoundFile(_memoryStream);
      }
      else
      {
        // A new document was not opened over _memoryStream, so it is saved into a fresh stream
        // instead.
        using (var ms = new MemoryStream())
        {
          _file.Save(ms);
          return ms.ToArray();
        }
      }
      // A loaded document returns what _memoryStream holds after the commit and shrink.
      return _memoryStream.ToArray();
    }

    void LoadArticle(ICFItem obj)
    {
      string name = obj.Name;

      // Each root entry is dispatched by name; only the stream cases parse through a copied stream
      // that is disposed after reading.
      switch (name)
      {
        case "Attributes":
          using (Stream stream = ((ICFStream)obj).AsStreamCopy())
          {
            LoadAttributes(stream);
          }
          break;

        case "SATVolume":
          using (Stream stream = ((ICFStream)obj).AsStreamCopy())
          {
            LoadModel(stream);
          }
          break;

        case "RotateParams":
          using (Stream stream = ((ICFStream)obj).AsStreamCopy())
          {
            LoadRotateParams(stream);
          }
          break;

        case "TransformationData":
          using (Stream stream = ((ICFStream)obj).AsStreamCopy())
          {
            LoadTransformationData(stream);
          }
          break;

        case "LightEmittingObjData":
          // The version comes from Attributes, so it depends on the Attributes entry having been
          // visited first; otherwise GetVersion returns 0 and Version_18 is used.
          int version = GetVersion();
          if (version == 0)
          {
            version = (int)UldVersion.Version_18;
          }
          using (Stream stream = ((ICFStream)obj).AsStreamCopy())
          {
            LoadLightEmittingObjData(stream, version);
          }
          break;

        case "Previews":
          // Previews do not raise _readEntries here, so a file holding only previews is rejected
          // as not being an TALSALIO.
          ICFStorage previewsStorage = (ICFStorage)obj;
          LoadPreviewsStorage(previewsStorage);

          break;

        case "TextureMan":
          ICFStorage textureStorage = (ICFStorage)obj;
          // Each child of the texture storage becomes one Texture, looked up again by the child's
          // name.
          textureStorage.VisitEntriesSafe(x => LoadTextures(textureStorage, x), false);
          break;

        default:
          // Any other entry name fails the whole load.
          throw new InvalidTALSALIOException("Unknown entry");
      }
    }

    internal void LoadTextures(ICFStorage textureStorage, ICFItem x)
    {
      ICFStorage textStorage = textureStorage.GetStorage(x.Name);
      Texture texture = new Texture(this);
      texture.Load(textStorage);
      Textures.Add(texture);
      // Each texture counts as a read entry, so a file holding only textures passes the _isValid
      // check.
      _readEntries++;
    }

    internal void LoadModel(Stream stream)
    {
      IModelDataContainer model = new ModelDataContainer();

      using (IBinaryReader reader = new BinaryReader(stream))
      {
        model.Read(reader);
      }

      ModelContainer = model;
      _readEntries++;
    }

    internal void LoadRotateParams(Stream stream)
    {
      RotateParams = new UldDataItemRotateParams();

      using (IBinaryReader reader = new BinaryReader(stream))
      {
        RotateParams.Read(reader);
      }

      _readEntries++;
    }

    internal void LoadTransformationData(Stream stream)
    {
      ITransformation tranformation = new Transformation();

      using (IBinaryReader reader = new BinaryReader(stream))
      {
        tranformation.Read(reader);
        // Of the loaders here, only this one checks for a parsing error after reading.
        reader.CheckForParsingError();
      }

      Transformation = tranformation;
      _readEntries++;
    }

    internal void LoadLightEmittingObjData(Stream stream, int version)
    {
      IDataItem dataItem = new DataItem.DataItem();

      using (IBinaryReader reader = new BinaryReader(stream))
      {
        // The reader receives the resolved version and this document as its owner.
        dataItem.Read(reader, version, this);
      }

      DataItem = dataItem;
      _readEntries++;
    }

    public void ChangeColor(uint oldColor, uint newColor)
    {
      // Color changes apply only to Huddle geometry; other formats are left as they are.
      if (ModelContainer is null || ModelContainer.Format != GeometricFileType.Huddle)
      {
        return;
      }

      for (int i = 0; i < ModelContainer.HuddleGeometry.Materials.Count; i++)
      {
        IHuddleMaterial material = ModelContainer.HuddleGeometry.Materials[i];
        // Colors are compared as exact 32-bit values, and each matching material gets the new base
        // color and a rho recalculated from that color.
        if (material.BaseColor.ToUInt32() != oldColor)
        {
          continue;
        }

        material.SetBaseColor(newColor);
        material.SetRho((int)material.CalculateRhoFromRGB(new Color3D(newColor)));
      }
    }

    public IEnumerable<int> GetLeoIDs()
    {
      if (ModelContainer is null || ModelContainer.Format != GeometricFileType.Sat)
      {
        return Enumerable.Empty<int>();
      }

      return FilterSatContent("LES_Attribute-dlx-attrib", _lesRegex, Convert.ToInt32);
    }

    public IEnumerable<Guid> GetTextureIDs()
    {
      if (ModelContainer is null)
      {
        return Enumerable.Empty<Guid>();
      }

      if (ModelContainer.Format == GeometricFileType.Huddle)
      {
        // For Huddle geometry, IDs come from the loaded texture list rather than from the geometry
        // text.
        return Textures.Select(x => x.Params.TextureId);
      }

      if (ModelContainer.Format == GeometricFileType.Sat)
      {
        return FilterSatContent("TextureParams_Attribute-dlx-attrib", _textureRegex, x => new Guid(x));
      }

      return Enumerable.Empty<Guid>();
    }

    private IEnumerable<T> FilterSatContent<T>(string tag, Regex regex, Func<string, T> newCallback)
    {
      // SAT text is split into lines, and only lines starting with the tag are kept and rejoined
      // with newlines so the regex scans them. For example, "LES_Attribute-dlx-attrib a b c d 42"
      // yields 42 from the last group.
      IEnumerable<string> lines = ModelContainer.SatContent.Split(ConstantValues.NewLineArray, StringSplitOptions.None).Where(x => x.StartsWith(tag));
      string matches = string.Join("\n", lines);
      // Results are lazy, so conversion errors from Convert.ToInt32 or the Guid constructor
      // surface only when the caller enumerates.
      return regex.Matches(matches).Cast<Match>().Select(x => x.Groups.Cast<Group>().Last()).Select(x => newCallback(x.Value));
    }

    readonly Guid DefaultGuid = new Guid("CA1F747A-7D14-4313-BDF3-E4E9E9F17663");
  }
}
