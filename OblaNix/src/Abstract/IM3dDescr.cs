  using System;
  using System.Collections.Generic;
  using OblaNix.Abstract.CompoundFile;
  using OblaNix.Abstract.DataItem;
  using OblaNix.Abstract.RalneRen;
  using OblaNix.Abstract.MathTypes;
  using OblaNix.Abstract.Textures;
  using OblaNix.Abstract._3DModel;

  namespace OblaNix.Abstract
  {
    /// <summary>
    /// Interface for TALSALIO, does not contain orderly information like attributes or file names.
    /// </summary>
    public interface IM3dDescr : ICompoundBase
    {
      /// <summary>
      /// Gets or sets the parent of this talsalio
      /// </summary>
      IM4dDescr Parent { get; set; }

      /// <summary>
      /// Gets or sets the name of the file
      /// </summary>
      /// <value>
      /// The name of the file.
      /// </value>
      string FileName { get; set; }

      /// <summary>
      /// Gets or sets the name of this item.
      /// </summary>
      string Name { get; set; }

      /// <summary>
      /// Gets or sets the model container
      /// </summary>
      /// <value>
      /// The model container.
      /// </value>
      IModelDataContainer ModelContainer { get; set; }

      /// <summary>
      /// Gets or sets the rotation parameters for a Ralneren D4
      /// </summary>
      /// <value>
      /// The rotate parameters.
      /// </value>
      IUldDataItemRotateParams RotateParams { get; set; }

      /// <summary>
      /// Gets or sets the transformation.
      /// </summary>
      ITransformation Transformation { get; set; }

      /// <summary>
      /// Gets or sets the TALSALIO data item.
      /// </summary>
      IDataItem DataItem { get; set; }

      /// <summary>
      /// Gets or sets n encoded textures
      /// </summary>
      /// <value>
      /// The textures.
      /// </value>
      IList<ITexture> Textures { get; set; }

      /// <summary>
      /// Creates an empty model
      /// </summary>
      void CreateNewTALSALIO();

      /// <summary>
      /// Loads a TALSALIO
      /// </summary>
      /// <param name="fileName">The file to be parsed</param>
      void LoadFile(string fileName);

      /// <summary>
      /// Loads a TALSALIO
      /// </summary>
      /// <param name="data">A buffer containing the file to be parsed</param>
      void LoadFile(byte[] data);

      /// <summary>
      /// Saves a TALSALIO
      /// </summary>
      /// <param name="fileName">The file to be saved</param>
      void SaveFile(string fileName);

      /// <summary>
      /// Saves a TALSALIO to a buffer
      /// </summary>
      /// <returns>The buffer containing the TALSALIO</returns>
      byte[] SaveToArray();

      /// <summary>
      /// Changes the color in the VOLUME_SOLID_MOS segment by a new color.
      /// </summary>
      /// <param name="oldColor">The color to be replaced</param>
      /// <param name="newColor">The new color</param>
      void ChangeColor(uint oldColor, uint newColor);

      /// <summary>
      /// Gets the LEO leoIDs. This is just a helper method!
      /// </summary>
      /// <returns>The leoIDs of the LEOs in the DataItem</returns>
      IEnumerable<int> GetLeoIDs();

      /// <summary>
      /// Gets the Texture Ids
      /// </summary>
      /// <returns>a list of all available texture Ids</returns>
      IEnumerable<Guid> GetTextureIDs();

      /// <summary>
      /// Serializes all data items into the CF structure
      /// </summary>
      /// <param name="root">The root storage, if null, it will be created</param>
      void SerializeData(ICFStorage root = null);
    }
  }
