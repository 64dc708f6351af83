namespace Landeno.FilepathGenerator.GenerationPattern.Enums;

/// <summary>
/// The values run 0, 1, 2… in declaration order: the legacy converter maps names to values by index.
/// The names are the legacy tokens (PhotometryExport's FileNameGenerator) without underscores.
/// </summary>
public enum DynamicPatternOptions
{
	Author,
	Date,
	ManufacturerName,
	ArticleId,
	ArticleName,
	ArticleNumber,
	ArticleIdentifier,
	ArticleEan,
	EquipmentPower,
	LampName,
	LampNumber,
	LampFlux,
	LampColorTemperature,
	LampPower
}
