/*
 * Checks the DialColorWrapper type converter and its string conversions, then TextStyle copying
 * with AutoScale, and the format strings that Digits yields with fixed or automatic digit counts.
 */
using System.ComponentModel;
using Landeno.PhotometrySuite.Core.DataInterface;
using Xunit;

namespace Landeno.Tests.Core;

public class StyleTests
{
	[Fact]
	public void J11_ColourParsingAndFormatting()
	{
		var converter = TypeDescriptor.GetConverter(typeof(DialColorWrapper));
		Assert.IsType<DialColorWrapperTypeConverter>(converter);

		// Four numbers are read as alpha, red, green and blue, and spaces around them are
		// accepted.
		var argb = (DialColorWrapper)converter.ConvertFrom("128, 255,0,16");
		Assert.Equal((128, 255, 0, 16), (argb.Alpha, argb.Red, argb.Green, argb.Blue));
		// Three numbers give an opaque colour with alpha 255.
		var rgb = (DialColorWrapper)converter.ConvertFrom("10,20,30");
		Assert.Equal((255, 10, 20, 30), (rgb.Alpha, rgb.Red, rgb.Green, rgb.Blue));
		var hex = (DialColorWrapper)converter.ConvertFrom("#FF102030");
		Assert.Equal("#FF102030", converter.ConvertTo(hex, typeof(string)));
		var named = (DialColorWrapper)converter.ConvertFrom("Orange");
		Assert.Equal(DialColors.Orange.ColorValue, named.ColorValue);
		Assert.Throws<NotSupportedException>(() => converter.ConvertFrom("NoColour"));

		// Six hex digits, after # or 0x, get alpha FF added.
		DialColorWrapper fromHex = "#FF8000";
		Assert.Equal(0xFFFF8000u, fromHex.ColorValue);
		Assert.Equal(0xFFFF8000u, new DialColorWrapper("0xFF8000").ColorValue);
	}

	[Fact]
	public void J11_TextStyleCopyAndAutoScale()
	{
		var style = new TextStyle { FontSize = 10, FrameThickness = 1, Prefix = "I = ", Digits = new Digits(1) };
		style.Padding.Left = 2;
		style.Padding.Bottom = 3;

		var copy = new TextStyle(style) { BoxOrigin = BoxOrigin.TopRight };
		// Two calls scale by 2·2 = 4 in the copy only: font 10→40, frame 1→4, padding 2→8 and
		// 3→12.
		copy.AutoScale(2);
		copy.AutoScale(2);

		Assert.Equal(40, copy.FontSize);
		Assert.Equal(4, copy.FrameThickness);
		Assert.Equal(8, copy.Padding.Left);
		Assert.Equal(12, copy.Padding.Bottom);
		Assert.Equal(2, style.Padding.Left);
		Assert.Equal(10, style.FontSize);
		Assert.Equal("I = ", copy.Prefix);
		// FontColor and Digits are the same objects in the original and the copy, while Padding is
		// not.
		Assert.Same(style.FontColor, copy.FontColor);
		Assert.Same(style.Digits, copy.Digits);
		Assert.True(copy.BoxOrigin.HasFlag(BoxOrigin.Top) && copy.BoxOrigin.HasFlag(BoxOrigin.Right));
		Assert.Equal(BoxOrigin.Left, style.BoxOrigin);
	}

	[Fact]
	public void J11_DigitsFormatStrings()
	{
		// Digits(n) yields a composite format string with n decimals, and zero decimals give
		// {0:0.}.
		Assert.Equal("{0:0.00}", new Digits(2).ToString());
		Assert.Equal("{0:0.}", new Digits(0).ToString());
		Assert.Equal("3.14", string.Format(System.Globalization.CultureInfo.InvariantCulture, new Digits(2), 3.14159));

		var automatic = new Digits();
		Assert.True(automatic.AutomatedDigitsCalculationActivated);
		// Automatic digits give two decimals for 9.5 and none for 12.
		automatic.CalculateDigits(9.5);
		Assert.Equal("{0:0.00}", (string)automatic);
		automatic.CalculateDigits(12);
		Assert.Equal("{0:0.}", (string)automatic);
		Assert.False(new Digits(3).AutomatedDigitsCalculationActivated);
	}
}
