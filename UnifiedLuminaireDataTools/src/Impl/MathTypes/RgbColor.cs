/*
 * Holds a colour as three channels plus alpha, each stored as an int from 0 to 255 and also
 * readable and writable as a double from 0 to 1. Red, green and blue pack into one Int32, with red
 * in the lowest byte, green in the next and blue in the third. Binary load and save go through
 * that packed value, so alpha is not read or written by them.
 */
using UnifiedLuminaireDataTools.Abstract.MathTypes;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.MathTypes;
/// <inheritdoc />
public class RgbColor : ItemBase, IRgbColor
{
    /// <inheritdoc />
    public double Alpha
    {
        get => ToDouble(AlphaInt);
        set
        {
            ThrowOnInvalid(value);
            // The double is checked first and then truncated by ToInt, so the int setter checks it
            // again, e.g. 0.5 becomes 127, which reads back as about 0.498.
            AlphaInt = ToInt(value);
        }
    }

    /// <inheritdoc />
    public int AlphaInt
    {
        get => alphaValue;
        set
        {
            ThrowOnInvalid(value);
            alphaValue = value;
        }
    }
    /// <summary>
    /// Alpha starts at 255, so Alpha reads 1.0 until it is set, while the colour channels start at
    /// 0.
    /// </summary>
    private int alphaValue = 255;

    /// <inheritdoc />
    public double Red
    {
        get => ToDouble(RedInt);
        set
        {
            ThrowOnInvalid(value);
            RedInt = ToInt(value);
        }
    }

    /// <inheritdoc />
    public int RedInt
    {
        get => redValue;
        set
        {
            ThrowOnInvalid(value);
            redValue = value;
        }
    }
    private int redValue = 0;

    /// <inheritdoc />
    public double Green
    {
        get => ToDouble(GreenInt);
        set
        {
            ThrowOnInvalid(value);
            GreenInt = ToInt(value);
        }
    }

    /// <inheritdoc />
    public int GreenInt
    {
        get => greenValue;
        set
        {
            ThrowOnInvalid(value);
            greenValue = value;
        }
    }
    private int greenValue = 0;

    /// <inheritdoc />
    public double Blue
    {
        get => ToDouble(BlueInt);
        set
        {
            ThrowOnInvalid(value);
            BlueInt = ToInt(value);
        }
    }

    /// <inheritdoc />
    public int BlueInt
    {
        get => blueValue;
        set
        {
            ThrowOnInvalid(value);
            blueValue = value;
        }
    }
    private int blueValue = 0;

    /// <inheritdoc />
    public RgbColor()
    {
    }

    /// <inheritdoc />
    public RgbColor(int colorRef)
    {
        Load(colorRef);
    }

    /// <inheritdoc />
    public void Load(int colorRef)
    {
        // Each mask keeps one byte and the shift moves it down, e.g. 0x00336699 gives Red 153,
        // Green 102 and Blue 51; bits above the third byte are ignored and alpha is left
        // unchanged.
        RedInt = colorRef & 0x0000FF;
        GreenInt = (colorRef & 0x00FF00) >> 8;
        BlueInt = (colorRef & 0xFF0000) >> 16;
    }

    /// <inheritdoc />
    public override void Load(BinaryReader reader)
    {
        var colorRef = reader.ReadInt32();
        Load(colorRef);
    }

    /// <inheritdoc />
    public override void Save(BinaryWriter writer)
    {
        writer.Write(ToInt32());
    }

    /// <inheritdoc />
    public int ToInt32()
    {
        // This is the inverse of Load(int): red 153, green 102 and blue 51 pack back to
        // 0x00336699, and alpha is not part of the value.
        return 0
               | RedInt
               | (GreenInt << 8)
               | (BlueInt << 16);
    }

    private static int ToInt(double v)
    {
        // The value is truncated, not rounded, so 1.0 gives 255 and 0.999 gives 254.
        return (int) (v * 255);
    }

    private static double ToDouble(int v)
    {
        return (double) v / 255;
    }

    private static void ThrowOnInvalid(int value)
    {
        // Both bounds are inclusive, so 0 and 255 pass and 256 or -1 throw.
        if (value > 255 || value < 0)
        {
            throw new ArgumentOutOfRangeException("value", value,
                "Value must be between 0 and 255");
        }
    }
    
    private static void ThrowOnInvalid(double value)
    {
        if (value > 1 || value < 0)
        {
            throw new ArgumentOutOfRangeException("value", value,
                "Value must be between 0 and 1");
        }
    }
}
