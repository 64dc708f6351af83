/*
 * Maps a CutOutResizer corner to the cutter that crops from it; UpperLeft is the only mapped
 * value, and any other value throws ArgumentOutOfRangeException.
 */
using System;
using static Landeno.Graphics.ImageResizing.Resizers.CutOutResizer;

namespace Landeno.Graphics.ImageResizing.Resizers
{
    internal class CutterFactory
    {
        internal ICutter GetCutter(Corner startCuttingAtCorner)
        {
            return startCuttingAtCorner switch
            {
                Corner.UpperLeft => new UpperLeftCutter(),
                _ => throw new ArgumentOutOfRangeException(nameof(startCuttingAtCorner)),
            };
        }
    }
}
