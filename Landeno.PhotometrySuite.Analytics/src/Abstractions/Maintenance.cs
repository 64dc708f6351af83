/*
 * Declares the maintenance-factor calculators in two families: the CIE calculators, split into
 * indoor and outdoor variants, and the Jieg calculators. Each family has a shared base interface
 * for the user-defined forms. Methods take enum choices, or in the user-defined forms the caller's
 * own arrays, and return a factor as a double. For the environment and pollution enums the numeric
 * value is a table column, so their members must keep their values.
 */
using System.Collections.Generic;
using Landeno.PhotometrySuite.Core.Interfaces;

namespace Landeno.PhotometrySuite.Analytics.Abstractions;

public interface ICieMfCalculator
{
	/// <summary>
	/// The user's points come as the parallel arrays burningTimes and pValues, with nValues passed
	/// separately, so callers must keep all three consistent. The same shape is used by
	/// GetUserDefinedLsf.
	/// </summary>
	double GetUserDefinedLlmf(int[] burningTimes, double[] pValues, int nValues, int burningTime, bool immediateLampReplacement);

	double GetUserDefinedLsf(int[] burningTimes, double[] pValues, int nValues, int burningTime, bool immediateLampReplacement);
}

/// <summary>
/// Maintenance factors of indoor lighting (CIE 97).
/// </summary>
public interface ICieMfCalculatorForIndoor : ICieMfCalculator
{
	/// <summary>
	/// Indoor variants key on CieMfEnvironmentConditions, while the outdoor ones take
	/// CieMfPollutionCategory in the same position.
	/// </summary>
	double GetLmf(CieMfLuminaireType lumType, CieMfEnvironmentConditions environment, DoublePositive interval);

	/// <summary>
	/// The caller supplies one factor array per environment alongside intervals, instead of the
	/// table chosen by the luminaire type.
	/// </summary>
	double GetUserDefinedLmf(double[] intervals, Dictionary<CieMfEnvironmentConditions, double[]> mfValues, CieMfEnvironmentConditions conditions, DoublePositive mfInterval);

	/// <summary>
	/// Takes the burning time as IntPositive, while the shared user-defined forms take a plain int.
	/// </summary>
	double GetLlmf(CieMfLampType lampType, IntPositive burningTime, bool immediateLampReplacement);

	double GetLsf(CieMfLampType lampType, IntPositive burningTime, CieMfEnvironmentConditions environment, bool immediateLampReplacement);

	int GetLampSurvivalTime(CieMfLampType lampType);

	/// <summary>
	/// Unlike the outdoor form, the indoor room factor needs the room heights, the ceiling and wall
	/// reflectances and the light distribution, besides the interval and the environment.
	/// </summary>
	double GetRmf(double roomHeight, double workPlaneHeight, double mountingHeight, double reflectionCeiling, double reflectionWalls,
		double maintenanceInterval, CieMfEnvironmentConditions envConditions, ILightDistribution ld);
}

/// <summary>
/// Maintenance factors of outdoor lighting (CIE 154).
/// </summary>
public interface ICieMfCalculatorForOutdoor : ICieMfCalculator
{
	double GetLmf(CieMfLuminaireType lumType, CieMfPollutionCategory pollution, DoublePositive interval);

	double GetUserDefinedLmf(double[] intervals, Dictionary<CieMfPollutionCategory, double[]> mfValues, CieMfPollutionCategory conditions, DoublePositive mfInterval);

	double GetLlmf(CieMfLampType lampType, IntPositive burningTime, bool immediateLampReplacement);

	double GetLsf(CieMfLampType lampType, IntPositive burningTime, CieMfPollutionCategory pollution, bool immediateLampReplacement);

	int GetLampSurvivalTime(CieMfLampType lampType);

	/// <summary>
	/// The outdoor form takes only the interval, here a float, and the pollution category.
	/// </summary>
	double GetRmf(float maintenanceInterval, CieMfPollutionCategory pollution);

	/// <summary>
	/// The only method that takes both an outdoor pollution category and an indoor environment
	/// condition.
	/// </summary>
	double GetBuildingOpeningPollutionFactor(CieMfPollutionCategory pollution, CieMfEnvironmentConditions environment);
}

/// <summary>
/// Members get implicit values from 0 in declaration order, so inserting a member shifts every
/// later value.
/// </summary>
public enum CieMfLampType
{
	T,
	T12,
	T26,
	T29,
	T30,
	T38,
	S12,
	S16,
	S26,
	FluorescentTubeTypeOne,
	CompactFluorescent,
	MetalHalideB,
	LED,
	LedModule,
	Fluorescent,
	FluorescentCompact,
	Cfl26,
	FluorescentCompactSwitchStart,
	HighPressureMercury,
	MetalHalide,
	MetalHalideWithDischarge,
	HalogenWebLeg,
	LowVoltageHalogen,
	IncandescentPsu,
}

public enum CieMfLuminaireType
{
	OpenWithoutLensOrSealedWhiteLightBelow6500K,
	OpenWithoutLensWhiteLightAbove6500K,
	OpenWithoutLensColouredLight,
	ClosedLightBelow6500K,
	ClosedLightAbove6500K,
	ClosedLightColoured,
	ExhaustFanType1,
	OpenLuminaireClass1,
	OpenLuminaireClass2,
	EnclosedLuminaire,
}

/// <summary>
/// Pollution category of an outdoor site; the value is the column of the LMF table.
/// </summary>
public enum CieMfPollutionCategory
{
	/// <summary>
	/// Explicit values pin each category to its column; renumbering a member would make it read a
	/// different column.
	/// </summary>
	FewLocalDowntown = 0,
	LightlyPolluted = 1,
	HeavilyPolluted = 2,
}

/// <summary>
/// Environment of an indoor room; the value is the column of the LMF table (very clean to dirty).
/// </summary>
public enum CieMfEnvironmentConditions
{
	VeryClean = 0,
	Clean = 1,
	BanlieuesProcheDeLaVille = 2,
	Cities = 3,
}

public interface IJiegMfCalculator
{
	/// <summary>
	/// Only the LED form takes a JiegMfLifetime. The lifetimes offered for a lamp type come from
	/// GetDurationTimeForLed.
	/// </summary>
	double GetMfForLed(JiegMfLuminaireType lumType, JiegMfLampType lampType, JiegMfEnvironment environment, JiegMfLifetime mfLifetime);

	double GetUserDefinedMf(double[] intervals, Dictionary<JiegMfEnvironment, double[]> mfValues, JiegMfEnvironment conditions, DoublePositive mfInterval);

	/// <summary>
	/// Overloaded on the argument type: one overload looks up the interval by lamp type, the other
	/// by lifetime.
	/// </summary>
	int GetLampChangingInterval(JiegMfLampType lampType);

	int GetLampChangingInterval(JiegMfLifetime lifetime);

	IEnumerable<JiegMfLifetime> GetDurationTimeForLed(JiegMfLampType lampType);
}

public interface IJiegMfCalculatorForIndoor : IJiegMfCalculator
{
	/// <summary>
	/// Indoor and outdoor declare the same signature separately. One class implementing both serves
	/// both with a single method unless it implements them explicitly.
	/// </summary>
	double GetMfForOther(JiegMfLuminaireType lumType, JiegMfLampType lampType, JiegMfEnvironment environment);
}

public interface IJiegMfCalculatorForOutdoor : IJiegMfCalculator
{
	double GetMfForOther(JiegMfLuminaireType lumType, JiegMfLampType lampType, JiegMfEnvironment environment);
}

public enum JiegMfLampType
{
	INCAN_GLS,
	INCAN_HALOGEN,
	INCAN_TUNGSTEN,
	FLUORESCENT_T2,
	FLUORESCENT_T5,
	FLUORESCENT_T5HE,
	FLUORESCENT_T5HO,
	FLUORESCENT_T8,
	FLUORESCENT_T12,
	FLUORESCENT_CCFL,
	HID_HPS,
	HID_MH,
	HID_MVMBF,
	HID_MVMBFC,
	HID_MVMBFW,
	LED_ML70_40,
	LED_ML70_60,
	LED_M70_05,
	LED_OTHER,
}

public enum JiegMfLuminaireType
{
	LED_DUSTPROOF,
	LED_OPEN,
	LED_ENCLOSED,
	LED_M70_05,
}

public enum JiegMfLifetime
{
	/// <summary>
	/// The leading underscore is needed because an identifier cannot begin with a digit.
	/// </summary>
	_6000h,
	_12000h,
	_20000h,
	_34000h,
	_50000h,
	_100000h,
}

/// <summary>
/// Environment of the installation; the value is the column of the factor tables (good to bad).
/// </summary>
public enum JiegMfEnvironment
{
	Good = 0,
	Normal = 1,
	Bad = 2,
}
