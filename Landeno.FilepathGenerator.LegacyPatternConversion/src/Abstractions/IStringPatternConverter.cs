/*
 * Declares the contract for turning a legacy string pattern into a FilenamePattern.
 */
using Landeno.FilepathGenerator.GenerationPattern;

namespace Landeno.FilepathGenerator.LegacyPatternConversion.StringPattern.Abstractions;

public interface IStringPatternConverter
{
	public FilenamePattern Convert(string stringPattern);
}
