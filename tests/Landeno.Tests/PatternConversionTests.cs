/*
 * Checks that StringPatternConverter turns a legacy file-name pattern into an ordered list of
 * dynamic options and static text. It also checks that an empty pattern yields a dash-separated
 * default of Author followed by Date.
 */
using Landeno.FilepathGenerator.GenerationPattern.Enums;
using Landeno.FilepathGenerator.LegacyPatternConversion.StringPattern;
using Xunit;

namespace Landeno.Tests;

public class PatternConversionTests
{
	/// <summary>
	/// Renders each part as its option name, or as its static text in quotes, joined by bars, so
	/// one string compares the whole sequence.
	/// </summary>
	private static string Describe(string legacy) =>
		string.Join("|", new StringPatternConverter().Convert(legacy).PatternOptions
			.Select(f => f.PatternOption?.ToString() ?? "'" + f.StaticText + "'"));

	[Fact]
	public void J49_LegacyTokensBecomeDynamicOptionsInOrder()
	{
		Assert.Equal("ManufacturerName|'_'|ArticleNumber|'_'|LampFlux|'lm'",
			Describe("<Manufacturer_Name>_<Article_Number>_<Lamp_Flux>lm"));
		Assert.Equal("'Sheet '|ArticleEan", Describe("Sheet <article_ean>"));
	}

	[Fact]
	public void J49_TextWithoutTokensStaysStaticAndEmptyGivesDefault()
	{
		Assert.Equal("'Unknown'", Describe("<Unknown>"));
		Assert.Equal("Date", Describe("date"));

		var empty = new StringPatternConverter().Convert(string.Empty);
		Assert.Equal(SeparatorOptions.Dash, empty.Separator);
		Assert.Equal(new DynamicPatternOptions?[] { DynamicPatternOptions.Author, DynamicPatternOptions.Date },
			empty.PatternOptions.Select(f => f.PatternOption));
	}
}
