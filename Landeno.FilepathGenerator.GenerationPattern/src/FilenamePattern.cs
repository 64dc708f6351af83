using Landeno.FilepathGenerator.GenerationPattern.Enums;
using System.Collections.Generic;

namespace Landeno.FilepathGenerator.GenerationPattern;

/// <summary>
/// A file name template: static text and dynamic options in template order, joined by the separator.
/// </summary>
public class FilenamePattern
{
	public SeparatorOptions Separator { get; set; }

	public List<PatternFragment> PatternOptions { get; } = new List<PatternFragment>();

	public void AddStaticText(string text)
	{
		if (!string.IsNullOrEmpty(text))
		{
			PatternOptions.Add(new PatternFragment(text));
		}
	}

	public void AddDynamicPatternOption(DynamicPatternOptions patternOption)
	{
		PatternOptions.Add(new PatternFragment(patternOption));
	}
}
