/*
 * Converts a legacy string such as "<Author>_<Date>" into a FilenamePattern of static text and
 * dynamic options, matched case-insensitively against cached DynamicPatternOptions names; null or
 * empty input gives dash-separated Author then Date.
 */
using Landeno.FilepathGenerator.GenerationPattern;
using Landeno.FilepathGenerator.GenerationPattern.Enums;
using Landeno.FilepathGenerator.LegacyPatternConversion.StringPattern.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Landeno.FilepathGenerator.LegacyPatternConversion.StringPattern;

public class StringPatternConverter : IStringPatternConverter
{
	/// <summary>
	/// Upper-cased enum names in GetNames order; an index here is cast back to the enum.
	/// </summary>
	private readonly List<string> _dynamicPatternOptions;

	public StringPatternConverter()
	{
		_dynamicPatternOptions = Enum
			.GetNames(typeof(DynamicPatternOptions))
			.Select(name => name.ToUpper())
			.ToList();
	}

	public FilenamePattern Convert(string stringPattern)
	{
		var filenamePattern = new FilenamePattern();

		if (!string.IsNullOrEmpty(stringPattern))
		{
			BuildFilenamePattern(stringPattern, filenamePattern);
		}
		else
		{
			filenamePattern.Separator = SeparatorOptions.Dash;
			filenamePattern.PatternOptions.Add(new PatternFragment(DynamicPatternOptions.Author)); 
			filenamePattern.PatternOptions.Add(new PatternFragment(DynamicPatternOptions.Date));
		}

		return filenamePattern;
	}

	private void BuildFilenamePattern(string stringPattern, FilenamePattern filenamePattern)
	{
		// Splitting on either bracket lets bare words also match; "<Author>_<Date>" gives "",
		// "Author", "_", "Date", "".
		var tokens = stringPattern.Split(new[] { '<', '>' });

		var sb = new StringBuilder();

		foreach (var token in tokens)
		{
			if (!string.IsNullOrEmpty(token))
			{
				// Underscores are dropped only for matching; unmatched tokens keep them as static
				// text.
				var cleanToken =
					token
					.Replace("_", string.Empty)
					.ToUpper();
				if (_dynamicPatternOptions.Contains(cleanToken))
				{
					filenamePattern.AddStaticText(sb.ToString());
					sb.Clear();
					// Holds only while enum values run 0, 1, 2..., since GetNames orders names by
					// value.
					var patternOption = (DynamicPatternOptions)_dynamicPatternOptions.IndexOf(cleanToken);
					filenamePattern.AddDynamicPatternOption(patternOption);
				}
				else
				{
					sb.Append(token);
				}
			}
		}

		// Flushes text after the last option.
		filenamePattern.AddStaticText(sb.ToString());
	}
}
