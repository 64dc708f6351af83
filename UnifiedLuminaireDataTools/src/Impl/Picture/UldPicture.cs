/*
 * Holds a picture as raw bytes plus a small record of its URL, size and format, stored as two
 * streams in a compound file storage. The size and format are not taken as given: they are derived
 * from the bytes, using ImageSharp to identify the image format. They are recalculated whenever
 * PictureData is assigned and again in FinishLoad, after all items are loaded. Save writes the
 * byte stream and the container record as separate named items, and ExportPicture decodes the
 * bytes and writes them to a file.
 */
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats;
using SixLabors.ImageSharp.Formats.Bmp;
using SixLabors.ImageSharp.Formats.Gif;
using SixLabors.ImageSharp.Formats.Jpeg;
using SixLabors.ImageSharp.Formats.Png;
using SixLabors.ImageSharp.Formats.Tga;
using OblaNix.Abstract.CompoundFile;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.Exceptions;
using UnifiedLuminaireDataTools.Abstract.Picture;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.Picture;
/// <inheritdoc/>
public class UldPicture : ContainerBase, IUldPicture
{
    /// <inheritdoc/>
    public IBinaryDataContainer PictureData
    {
        get => _pictureData;
        set
        {
            _pictureData = value;
            // Assigning new data refreshes Size and Format right away, so they always match the
            // last data assigned.
            CalculateDependantParameters();
        }
    }
    private IBinaryDataContainer _pictureData = new BinaryDataContainer();

    /// <inheritdoc/>
    public string Url
    {
        get => _containerData.Url;
        set => _containerData.Url = value;
    }

    /// <inheritdoc/>
    public int Size => _containerData.Size;

    /// <inheritdoc/>
    public PictureFormat Format => _containerData.Format;

    private readonly PictureContainerData _containerData = new();

    /// <inheritdoc/>
    public UldPicture() 
    { 
    }
   
    /// <inheritdoc/>
    public UldPicture(byte[] data)
        : this(new BinaryDataContainer(data)) 
    { 
    }
   
    /// <inheritdoc/>
    public UldPicture(IBinaryDataContainer binaryDataContainer)
    {
        PictureData = binaryDataContainer;
        CalculateDependantParameters();
    }

    private const string PictureDataName = "PictureData";
    private const string ContainerDataName = "ContainerData";
    private static readonly string Synopsis = nameof(UldPicture);
    /// <inheritdoc/>
    protected override void LoadItem(ICFStorage baseStorage, ICFItem item)
    {
        switch (item.Name)
        {
            case PictureDataName:
                // The data loads into the existing container without going through the setter, so
                // Size and Format are only refreshed in FinishLoad.
                PictureData.Load(item.AsStream.BaseStream);
                break;
            case ContainerDataName:
                // This also loads the stored Size and Format, but FinishLoad then replaces both
                // with values derived from the bytes.
                _containerData.Load(item.AsStream.BaseStream);
                break;
            default:
                throw new UnknownStorageItemException($"'{item.Name}' is an unknown item for {Synopsis}.");
        }
    }

    /// <inheritdoc/>
    protected override void LoadContents(BinaryReader reader)
    {
        // nothing to do but abstract
    }

    /// <inheritdoc/>
    public override void Save(ICFStorage storage)
    {
        SavePictureData(storage);
        SavePictureContainerData(storage);
    }

    private void SavePictureData(ICFStorage storage)
    {
        // The using declaration disposes the created stream item when the method returns.
        using var pictureDataItem = storage.CreateStream(PictureDataName);
        PictureData.Save(pictureDataItem.BaseStream);
    }

    private void SavePictureContainerData(ICFStorage storage)
    {
        using var pictureDataItem = storage.CreateStream(ContainerDataName);
        _containerData.Save(pictureDataItem.BaseStream);
    }

    /// <inheritdoc/>
    protected override void FinishLoad()
    {
        base.FinishLoad();
        CalculateDependantParameters();
    }

    private void CalculateDependantParameters()
    {
        // Data that is not valid gives a Size of 0 and an Unknown format, which also makes
        // ExportPicture do nothing.
        if (!PictureData.Valid)
        {
            _containerData.Size = 0;
            _containerData.Format = PictureFormat.Unknown;
            return;
        }

        using MemoryStream ms = new(PictureData.Data);
        // The header is read only to learn the format; the image is not decoded here.
        var info = Image.Identify(ms, out var format);
        // Size holds the length of the picture data in bytes.
        _containerData.Size   = PictureData.Data.Length;
        _containerData.Format = GetPictureFormat(format);
    }

    /// <summary>
    /// Any format not listed here, including any other format ImageSharp can read, maps to Unknown.
    /// </summary>
    private static PictureFormat GetPictureFormat(IImageFormat imageFormat) =>
        imageFormat switch
        {
            GifFormat _ => PictureFormat.GIF,
            JpegFormat _ => PictureFormat.JPEG,
            BmpFormat _ => PictureFormat.BMP,
            PngFormat _ => PictureFormat.PNG,
            TgaFormat _ => PictureFormat.TGA,
            _ => PictureFormat.Unknown
        };
    
    /// <inheritdoc/>
    public void ExportPicture(string filename)
    {
        // With a Size of 0 there is no valid data, so the method returns without creating a file;
        // ImageSharp picks the output encoder from the file name's extension.
        if (Size == 0) return;
        using Image image = Image.Load(PictureData.Data);
        image.Save(filename);
    }
}
