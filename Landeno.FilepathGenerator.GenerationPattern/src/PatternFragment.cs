using Landeno.FilepathGenerator.GenerationPattern.Enums;

namespace Landeno.FilepathGenerator.GenerationPattern;

/// <summary>
/// One part of a file name template: either a dynamic option or static text.
/// </summary>
public class PatternFragment
{
	public PatternFragment(DynamicPatternOptions patternOption)
	{
		PatternOption = patternOption;
	}

	public PatternFragment(string staticText)
	{
		StaticText = staticText;
	}

	public DynamicPatternOptions? PatternOption { get; }

	public string StaticText { get; }
}
