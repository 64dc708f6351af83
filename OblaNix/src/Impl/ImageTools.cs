/*
 * Fits an image inside a maximum edge length while keeping its aspect ratio, then re-encodes a
 * resized image in a given format. GetPictureForScaling computes the target size and returns null
 * when nothing would change. Otherwise it resizes and returns the encoded bytes. Images smaller
 * than the maximum are never enlarged.
 */
using System;
using System.IO;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats;
using SixLabors.ImageSharp.PixelFormats;
using SixLabors.ImageSharp.Processing;
using Size = SixLabors.ImageSharp.Size;

namespace OblaNix.Impl
{
  public static class ImageTools
  {
    /// <summary>
    /// The longer side is clamped to maxSize and the other side is scaled by the same ratio. For
    /// example, 800x400 with maxSize 200 gives ratio 0.25 and a size of 200x100. The int cast drops
    /// fractions, so 300x100 at 200 gives 200x66.
    /// </summary>
    static Size CalculateScaling(Image image, int maxSize)
    {
      double imageWidth = image.Width;
      double imageHeight = image.Height;

      double newWidth, newHeight, temp;

      if (imageWidth > imageHeight)
      {
        newWidth = Math.Min(image.Width, maxSize); // no scaling too high
        if (newWidth < imageWidth)
        {
          temp = newWidth / imageWidth;
          newHeight = imageHeight * temp;
        }
        else
        {
          newHeight = imageHeight;
        }
      }
      else if (imageWidth == imageHeight)
      {
        newWidth = Math.Min(image.Width, maxSize); // no scaling too high
        newHeight = Math.Min(image.Height, maxSize); // no scaling too high
      }
      else
      {
        newHeight = Math.Min(image.Height, maxSize); // no scaling too high
        if (newHeight < imageHeight)
        {
          temp = newHeight / imageHeight;
          newWidth = imageWidth * temp;
        }
        else
        {
          newWidth = imageWidth;
        }
      }

      return new Size((int)newWidth, (int)newHeight);
    }

    static byte[] ScalePicture(Image image, Size newSize, IImageFormat format)
    {
      // Mutate resizes the caller's Image in place, so the passed image keeps the new size after
      // the call.
      image.Mutate(x => x.Resize(newSize));

      using (MemoryStream outStream = new MemoryStream())
      {
        image.Save(outStream, format);

        return outStream.ToArray();
      }
    }

    internal static byte[] GetPictureForScaling(Image image, int scaling, IImageFormat format)
    {
      Size newSize = CalculateScaling(image, scaling);

      // An unchanged size means the image already fits, and null tells the caller that no new
      // bytes were produced.
      if (image.Height == newSize.Height && image.Width == newSize.Width)
      {
        return null;
      }

      byte[] data = ScalePicture(image, newSize, format);

      return data;
    }
  }
}
