/*
 * Separator choices for generated file paths: none or a dash.
 */
namespace Landeno.FilepathGenerator.GenerationPattern.Enums;

public enum SeparatorOptions
{
	None,
	Dash
}
