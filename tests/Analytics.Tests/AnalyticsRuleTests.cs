/*
 * Checks the analytics rules on photometry built in code. It covers four things: the CIE, DIN,
 * CIBSE and flux-code classifications and the utilization calculator refuse data that emits no
 * light; room, arrangement and maintenance-table inputs are validated; illuminance agrees across
 * absolute, relative and flux-code input; and fixed sensor counts are laid out along length and
 * width. Every test uses the same 12 x 4 m room footprint, and luminaire fields are built over
 * that footprint through Field.
 */
using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Analytics.Abstractions.Sensors;
using Landeno.PhotometrySuite.Analytics.CIBSE;
using Landeno.PhotometrySuite.Analytics.CIE;
using Landeno.PhotometrySuite.Analytics.CIE.Maintenance;
using Landeno.PhotometrySuite.Analytics.CIE.Utilization;
using Landeno.PhotometrySuite.Analytics.CIE.Utilization.Sensors;
using Landeno.PhotometrySuite.Analytics.DIN;
using Landeno.PhotometrySuite.Analytics.JIEG.Maintenance;
using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Xunit;

namespace Landeno.Tests.Analytics;

public class AnalyticsRuleTests
{
	/// <summary>
	/// Shared room of 12 x 4 x 2.8 m with the workplane at 0.8 m and reflectances of 0.7 for the
	/// ceiling, 0.5 for the walls and 0.2 for the floor.
	/// </summary>
	private static readonly RoomParams RoomParams = new()
	{
		Length = 12, Width = 4, Height = 2.8, WorkplaneHeight = 0.8, RhoCeiling = 0.7, RhoWalls = 0.5, RhoFloor = 0.2, Origin = new Point3D(0, 0, 0)
	};

	/// <summary>
	/// Builds an nx by ny grid of 0.6 m square luminaires over the room footprint with no
	/// suspension; Value assumes Create succeeds for the counts passed.
	/// </summary>
	private static IFieldArrangement Field(int nx, int ny) => FieldArrangement.Create(new FieldArrangementParams
	{
		Length = 12, Width = 4, LumLength = 0.6, LumWidth = 0.6, Suspension = 0, Origin = new Point3D(0, 0, 0)
	}, nx, ny).Value;

	/// <summary>
	/// Passes 1 because the room test shows that an argument of 0 makes the call fail.
	/// </summary>
	private static double Illuminance(UtilizationCalculator calc) => calc.GetIlluminanceForExistingArrangement(1).Value.IlluminanceNewValue;

	[Fact]
	public void ClassificationsRefuseDataWithoutFlux()
	{
		// One C plane with 37 zero intensities: a lamp flux of 1000 lm but no light leaves the
		// luminaire.
		var dark = Luminaires.Make(new[] { 0d }, new double[37], LdtSymmetry.Symmetry1, 1000, false, 600, 600);

		// On failure the CIE class comes back as "-" rather than null.
		Assert.False(new CieMethod().TryGetCIEClass(dark, out var cie));
		Assert.Equal("-", cie);
		Assert.False(new CieMethod().TryGetCIEClass(null, out _));
		Assert.False(new DinMethod().TryGetDINClass(dark, out _));
		Assert.False(new CibseMethod().TryGetBZClass(dark, out var bz));
		Assert.Equal("-", bz);
		// With gamma in 5° steps, only indices 19 to 36 (95° to 180°) carry 100 cd, so all light
		// goes upward and no flux code is given.
		Assert.False(new CenCodeMethod().TryGetCode(Luminaires.Make(new[] { 0d }, Enumerable.Range(0, 37).Select(i => i > 18 ? 100d : 0).ToArray(), LdtSymmetry.Symmetry1, 1000, false, 600, 600), out _));
		// The calculator rejects zero-light data already in its constructor, not later at
		// calculation time.
		Assert.Throws<ArgumentException>(() => new UtilizationCalculator(Room.Create(RoomParams).Value, Field(1, 1), dark));
	}

	[Fact]
	public void RoomArrangementAndMaintenanceInputsAreChecked()
	{
		// A zero length fails.
		Assert.True(Room.Create(new RoomParams { Length = 0, Width = 4, Height = 2.8 }).IsFailed);
		// A workplane at ceiling height leaves no space above it, so the room is refused.
		Assert.True(Room.Create(new RoomParams { Length = 6, Width = 4, Height = 2.8, WorkplaneHeight = 2.8 }).IsFailed);
		// A negative reflectance is out of range.
		Assert.True(Room.Create(new RoomParams { Length = 6, Width = 4, Height = 2.8, RhoWalls = -0.1 }).IsFailed);
		var calc = new UtilizationCalculator(Room.Create(RoomParams).Value, Field(4, 1), Luminaires.Lambertian(3000));
		Assert.True(calc.GetIlluminanceForExistingArrangement(0).IsFailed);

		// A luminaire of 0.6 m in the first of 40 columns over 12 m sits 0.15 m from the start: it sticks out.
		Assert.True(calc.DoesArrangementFitInRoom(calc.Room, calc.GetIlluminanceForExistingArrangement(1).Value.Arrangement));
		// Forty columns over 12 m give a 0.3 m pitch, which is half the 0.6 m luminaire length, so
		// the luminaires overlap one another.
		var crowded = new UtilizationCalculator(Room.Create(RoomParams).Value, Field(40, 1), Luminaires.Lambertian(3000));
		var crowdedArrangement = crowded.GetIlluminanceForExistingArrangement(1).Value.Arrangement;
		// The fit check can be limited to one border; only the start border reports a failure
		// here.
		Assert.False(crowded.DoesArrangementFitInRoom(crowded.Room, crowdedArrangement, Border.Start));
		Assert.True(crowded.DoesArrangementFitInRoom(crowded.Room, crowdedArrangement, Border.End));
	}

	[Fact]
	public void IlluminanceIsTheSameFromAbsoluteRelativeAndFluxCode()
	{
		var room = Room.Create(RoomParams).Value;
		var relative = Illuminance(new UtilizationCalculator(room, Field(4, 2), Luminaires.Lambertian(3000)));
		// Absolute photometry with the same flux must give the relative result to six decimals.
		Assert.Equal(relative, Illuminance(new UtilizationCalculator(room, Field(4, 2), Luminaires.Lambertian(3000, true))), 6);

		// The distribution path lowers the luminaire by half its case height (0.1 m by default), the
		// flux code path by the whole given height when all light goes down.
		var code = new CieMethod().GetFluxCode(Luminaires.Lambertian(3000));
		// Half of the default 0.1 m case height is 0.05 m, so giving the flux code a height of
		// 0.05 m puts both paths at the same mounting height.
		var fromCode = Illuminance(new UtilizationCalculator(room, Field(4, 2), new List<FluxCodeLeo> { new() { Flux = 3000, FluxCode = code, Height = 0.05 } }));
		Assert.Equal(relative, fromCode, 6);
		// Inter-reflection adds light: more than the direct share alone.
		var black = Room.Create(new RoomParams { Length = 12, Width = 4, Height = 2.8, WorkplaneHeight = 0.8, RhoCeiling = 0, RhoWalls = 0, RhoFloor = 0, Origin = new Point3D(0, 0, 0) }).Value;
		// With all reflectances at 0 only direct light reaches the workplane.
		Assert.True(relative > Illuminance(new UtilizationCalculator(black, Field(4, 2), Luminaires.Lambertian(3000))));
	}

	[Fact]
	public void FixedSensorCountsLieAlongLengthAndWidth()
	{
		var sensor = new SensorData("S1", "O1", "Sensor", default, new DialColorWrapper(), new InstallationDimensions(0.1, 0.1, 0.05, 0.08, 0.08),
			true, "PIR", false, new MotionDetection(2.8, DetectionAreaShape.Rectangular, 4, 4), new CommunicationDistance(10, 10));
		var calc = new UtilizationCalculator(Room.Create(RoomParams).Value, Field(4, 2), Luminaires.Lambertian(3000),
			new SensorFieldArrangement(new SensorFieldArrangementParams(sensor) { Length = 12, Width = 4 }));

		var sensors = calc.GetSuggestedArrangementForIlluminanceAndFixedSensorCount(300, 0.8, 1, 3).Value.SensorFieldArrangement;

		Assert.Equal(3, sensors.SensorCountInLength);
		Assert.Equal(1, sensors.SensorCountInWidth);
		// Three sensors over 12 m sit at 3, 6 and 9 m, i.e. 12/(3+1) apart with equal gaps to both
		// ends; the single sensor across the 4 m width sits at 2 m.
		Assert.Equal(new[] { 3d, 6, 9 }, sensors.SensorPositions.Select(p => Math.Round(p.Position.X, 6)).OrderBy(x => x));
		Assert.All(sensors.SensorPositions, p => Assert.Equal(2, p.Position.Y, 6));
	}

	[Fact]
	public void MaintenanceTablesRejectWhatTheyDoNotHold()
	{
		var cie = new CieMfCalculatorForIndoor();
		// Two time points against one value: arrays of unequal length throw.
		Assert.Throws<ArgumentException>(() => cie.GetUserDefinedLlmf(new[] { 0, 1000 }, new[] { 1d }, 1, 500, false));
		// Past the table: 0 without replacement, the last value with immediate replacement; LSF is then 1.
		Assert.Equal(0, cie.GetLlmf(CieMfLampType.T, 5000, false));
		Assert.Equal(0.95, cie.GetLlmf(CieMfLampType.T, 5000, true), 6);
		Assert.Equal(1, cie.GetLsf(CieMfLampType.T, 1500, CieMfEnvironmentConditions.Clean, true));
		// The expected value is the midpoint of 0.78 and 0.5, so 1500 h lies halfway between the
		// table entries holding them and the result is interpolated linearly.
		Assert.Equal(0.78 + (0.5 - 0.78) / 2, cie.GetLsf(CieMfLampType.T, 1500, CieMfEnvironmentConditions.Clean, false), 6);

		var jieg = new JiegMfCalculatorForOutdoor();
		// Combinations the JIEG tables do not hold throw ArgumentException instead of returning a
		// default.
		Assert.Throws<ArgumentException>(() => jieg.GetMfForOther(JiegMfLuminaireType.LED_OPEN, JiegMfLampType.INCAN_GLS, JiegMfEnvironment.Bad));
		Assert.Throws<ArgumentException>(() => jieg.GetDurationTimeForLed(JiegMfLampType.LED_M70_05));
		Assert.Throws<ArgumentException>(() => jieg.GetLampChangingInterval(JiegMfLampType.HID_MH));
		// Every duration listed for this LED type must give a maintenance factor between 0.01 and
		// 1.
		Assert.All(jieg.GetDurationTimeForLed(JiegMfLampType.LED_ML70_40),
			t => Assert.InRange(jieg.GetMfForLed(JiegMfLuminaireType.LED_OPEN, JiegMfLampType.LED_ML70_40, JiegMfEnvironment.Good, t), 0.01, 1));
	}
}
