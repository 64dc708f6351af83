using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Analytics.Abstractions.Sensors;
using Landeno.PhotometrySuite.Analytics.CIBSE;
using Landeno.PhotometrySuite.Analytics.CIE;
using Landeno.PhotometrySuite.Analytics.CIE.GlareRating;
using Landeno.PhotometrySuite.Analytics.CIE.Maintenance;
using Landeno.PhotometrySuite.Analytics.CIE.Utilization;
using Landeno.PhotometrySuite.Analytics.CIE.Utilization.Sensors;
using Landeno.PhotometrySuite.Analytics.DIN;
using Landeno.PhotometrySuite.Analytics.EU;
using Landeno.PhotometrySuite.Analytics.IESNA;
using Landeno.PhotometrySuite.Analytics.JIEG.Maintenance;
using Landeno.PhotometrySuite.Analytics.LG12;
using Landeno.PhotometrySuite.Analytics.LiTG;
using Landeno.PhotometrySuite.Analytics.NEMA;
using Landeno.PhotometrySuite.Analytics.UTE;
using Landeno.PhotometrySuite.Core.BaseFormat;
using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Xunit;
using AnalyticsModule = Landeno.PhotometrySuite.Analytics.Module;

namespace Landeno.Tests.Analytics;

public class AnalyticsJobTests
{
	// Lambertian: shares of the downward flux in the cones 41.4°, 60°, 75.5° are sin²γ = 0.4375, 0.75, 0.9375.
	[Fact]
	public void J12_ClassificationsOfLambertianDownlight()
	{
		var data = Luminaires.Lambertian();

		Assert.True(new CieMethod().TryGetCIEClass(data, out var cie));
		Assert.Equal("100", cie);
		Assert.Equal(LuminaireClass.Class_1, new CieMethod().GetCIELuminaireClass(data));
		var code = new CieMethod().GetFluxCode(data);
		Assert.Equal(0.4375, code.Fc1, 2);
		Assert.Equal(0.75, code.Fc2, 2);
		Assert.Equal(0.9375, code.Fc3, 2);
		Assert.Equal(1, code.Fc4, 3);
		Assert.Equal(1, code.Fc, 2);

		Assert.True(new CenCodeMethod().TryGetCode(data, out var cen));
		Assert.Equal("44 75 94 100 100", cen);

		// DIN 5040: A (all down); direct share on the work plane at k = 1.25 by CIE 52:
		// 0.4375·510 + 0.75·238 + 0.9375·131 - 16 = 508 ‰ -> 51 % -> 4; no upward flux -> 0.
		Assert.True(new DinMethod().TryGetDINClass(data, out var din));
		Assert.Equal("A40", din);
		Assert.Equal(0.508, new LiTGMethod().GetDirectLuminousFluxes(data).ValuesForWorkplane[3] / 1000, 2);
		Assert.Equal(1000, new LiTGMethod().GetZonalFluxes(data).Sum(), 1.0);

		// A cosine distribution is BZ 5 by definition.
		Assert.True(new CibseMethod().TryGetBZClass(data, out var bz));
		Assert.Equal("BZ 5", bz);

		// UTE: F1 (0°-41.4°) = 437.5 ‰ of the downward flux fits classes E, F; F1 + F2 = 750 ‰ only E.
		Assert.True(new UteMethod().TryGetUTEClass(data, out var ute));
		Assert.Equal("1.00E", ute);
	}

	[Fact]
	public void J13_OutdoorClassifications()
	{
		var data = Luminaires.Lambertian(2000, true);

		// Field angle of a cosine: 2·acos(0.1) = 168.5° -> beam type 7.
		Assert.True(new NemaMethod().TryGetOutdoorNEMAClassification(data, out var nema));
		Assert.Equal(OutdoorLuminaireClassificationNEMA.Type7, nema);
		// cos²⁰: 10 % at acos(0.1^(1/20)) = 27.0° -> field angle 53.9° -> beam type 4 (46° to 70°).
		Assert.True(new NemaMethod().TryGetOutdoorNEMAClassification(Luminaires.Narrow(20), out var narrow));
		Assert.Equal(OutdoorLuminaireClassificationNEMA.Type4, narrow);
		// Rotational symmetry is Type V; mirror symmetry about the C0-C180 plane alone, as of a
		// roadway luminaire, is not: its equal quadrants make it VS.
		Assert.True(new RoadwayLateralMethod().GetLrlClassification(data, out var lrl));
		Assert.Equal(Longitudinal.V, lrl);
		var planes = Enumerable.Range(0, 13).Select(i => i * 15d).ToArray();
		var mirrored = Luminaires.Make(planes, planes.SelectMany(_ => data.Intensities).ToArray(), Landeno.PhotometrySuite.Core.Enums.LdtSymmetry.Symmetry2, 2000, true, 600, 600);
		Assert.True(new RoadwayLateralMethod().GetLrlClassification(mirrored, out var mirroredLrl));
		Assert.Equal(Longitudinal.VS, mirroredLrl);
		Assert.True(new RoadwayLateralMethod().GetTrlClassification(data, out var trl));
		Assert.Equal(Transverse.I, trl);

		// Zone fluxes of a 2000 lm cosine, half forward: 0°-30° 1000·sin²30 = 250 lm, forward 1000 lm.
		Assert.True(new BUGRatingMethod().TryGetTable(data, out var bug));
		Assert.Equal(250, bug.SolidAngleResults.First(r => r.SolidAngleType == SolidAngleType._00To30).LuminousFlux, 0);
		Assert.Equal(1000, bug.SolidAngleResults.First(r => r.SolidAngleType == SolidAngleType.Forward).LuminousFlux, 1.0);
		// TM-15: BL 250 lm, BM 500 lm, BH 1000·(sin²80° - sin²60°) = 220 lm -> B1; FVH 1000·cos²80° = 30 lm
		// -> U1 and G1 (BH 220 lm > 110 lm).
		Assert.Equal("B1-U1-G1", bug.BUGRating);
	}

	[Fact]
	public void J14_UgrTable()
	{
		var data = Luminaires.Lambertian(1000, false, 600);
		var table = new UgrCalculation(data, UgrShr.Shr025, 0).GetUgrTableResults();
		var doubled = new UgrCalculation(data, UgrShr.Shr025, 2000).GetUgrTableResults();

		// Square rooms of a rotationally symmetric square luminaire look the same both ways.
		var v = table.GetUgrValue(Reflection.Rho705020, RoomSizeX.H4, RoomSizeY.H4, ViewDirection.Crosswise);
		Assert.Equal(v, table.GetUgrValue(Reflection.Rho705020, RoomSizeX.H4, RoomSizeY.H4, ViewDirection.Endwise), 6);
		Assert.InRange(v, 10, 30);
		// For a flat Lambertian L²ω = I0²·cos γ / (A·d²): half the luminous area, same flux -> +2.41 too.
		var halfArea = new UgrCalculation(Luminaires.Make(new[] { 0d }, data.Intensities, Landeno.PhotometrySuite.Core.Enums.LdtSymmetry.Symmetry1, 1000, false, 600, 300), UgrShr.Shr025, 0).GetUgrTableResults();
		Assert.Equal(v + 8 * Math.Log10(2), halfArea.GetUgrValue(Reflection.Rho705020, RoomSizeX.H4, RoomSizeY.H4, ViewDirection.Crosswise), 0.001);
		// UGR grows by 8·log10(2) = 2.41 when the flux is doubled.
		Assert.Equal(v + 8 * Math.Log10(2), doubled.GetUgrValue(Reflection.Rho705020, RoomSizeX.H4, RoomSizeY.H4, ViewDirection.Crosswise), 0.001);
	}

	private static IRoom Room(double rho = 0) => PhotometrySuite.Analytics.CIE.Utilization.Room.Create(new RoomParams
	{
		Length = 6, Width = 4, Height = 2.8, WorkplaneHeight = 0.8, RhoCeiling = rho, RhoWalls = rho, RhoFloor = rho, Origin = new Point3D(0, 0, 0)
	}).Value;

	private static IFieldArrangement Field(int nx, int ny) => FieldArrangement.Create(new FieldArrangementParams
	{
		Length = 6, Width = 4, LumLength = 0.6, LumWidth = 0.6, LumHeight = 0, Suspension = 0, Origin = new Point3D(0, 0, 0)
	}, nx, ny).Value;

	[Fact]
	public void J15_IlluminanceOfArrangementAndSuggestion()
	{
		// All reflectances 0: only the direct flux counts, E = N·Φ·DR/A. Luminaires 2.0 m above the
		// work plane: k = 24 / (2·10) = 1.2; DR(1.2) by CIE 52 = 0.494. 6 × 3000 lm × 0.494 / 24 m² = 370.6 lx.
		var data = Luminaires.Lambertian(3000);
		var calc = new UtilizationCalculator(Room(), Field(3, 2), data);
		var result = calc.GetIlluminanceForExistingArrangement(0.8);
		Assert.True(result.IsSuccess);
		Assert.Equal(6, result.Value.Arrangement.LuminaireCount);
		Assert.Equal(370.6, result.Value.IlluminanceNewValue, 0);
		Assert.Equal(0.8 * result.Value.IlluminanceNewValue, result.Value.IlluminanceMaintenanceValue, 6);

		var suggested = new UtilizationCalculator(Room(0.5), Field(1, 1), data).GetSuggestedArrangementForIlluminance(500, 0.8);
		Assert.True(suggested.IsSuccess);
		Assert.True(suggested.Value.IlluminanceMaintenanceValue >= 500);
		Assert.True(calc.DoesArrangementFitInRoom(calc.Room, result.Value.Arrangement));
	}

	[Fact]
	public void J16_SensorLayout()
	{
		var sensor = new SensorData("S1", "O1", "Sensor", default, new DialColorWrapper(), new InstallationDimensions(0.1, 0.1, 0.05, 0.08, 0.08),
			true, "PIR", false, new MotionDetection(2.8, DetectionAreaShape.Rectangular, 4, 4), new CommunicationDistance(10, 10));
		var sensors = new SensorFieldArrangement(new SensorFieldArrangementParams(sensor) { Length = 6, Width = 4 });
		var calc = new UtilizationCalculator(Room(0.5), Field(3, 2), Luminaires.Lambertian(3000), sensors);

		// Detection area 4 m × 4 m over 6 m × 4 m: 2 along the length, 1 across.
		var result = calc.GetSensorDetectionAreaForExistingArrangement(calc.Arrangement, 0.8).Value;
		Assert.Equal(2, result.SensorFieldArrangement.SensorCountInLength);
		Assert.Equal(1, result.SensorFieldArrangement.SensorCountInWidth);
		Assert.Equal(2, result.SensorFieldArrangement.SensorPositions.Select(p => p.Position.X).Distinct().Count());
	}

	[Fact]
	public void J17_CieMaintenanceFactors()
	{
		var indoor = new CieMfCalculatorForIndoor();
		Assert.Equal(0.98, indoor.GetLmf(CieMfLuminaireType.OpenWithoutLensOrSealedWhiteLightBelow6500K, CieMfEnvironmentConditions.VeryClean, 0.5), 6);
		Assert.Equal((0.92 + 0.88) / 2, indoor.GetLmf(CieMfLuminaireType.ClosedLightBelow6500K, CieMfEnvironmentConditions.Clean, 0.75), 6);
		// Dirt only builds up: no factor rises with a longer cleaning interval.
		var closedCool = new[] { 0.5, 1, 1.5, 2, 2.5, 3 }.Select(t => indoor.GetLmf(CieMfLuminaireType.ClosedLightAbove6500K, CieMfEnvironmentConditions.VeryClean, t)).ToArray();
		Assert.Equal(closedCool.OrderByDescending(f => f), closedCool);
		Assert.Equal(0.92, indoor.GetLlmf(CieMfLampType.T26, 6000, false), 6);
		// S16 data ends at 12000 h: 11000 h lies half way between 0.79 and 0.73.
		Assert.Equal(0.76, indoor.GetLlmf(CieMfLampType.S16, 11000, false), 6);
		Assert.Equal(20000, indoor.GetLampSurvivalTime(CieMfLampType.T26));
		Assert.Equal(1, indoor.GetRmf(2.8, 0.8, 2.8, 0, 0, 1, CieMfEnvironmentConditions.Cities, Luminaires.Lambertian().ReadModel.Leos[0].Photometry.LightDistribution));
		var rmf = indoor.GetRmf(2.8, 0.8, 2.8, 0.7, 0.5, 3, CieMfEnvironmentConditions.Cities, Luminaires.Lambertian().ReadModel.Leos[0].Photometry.LightDistribution);
		Assert.InRange(rmf, 0.8, 0.999);

		var outdoor = new CieMfCalculatorForOutdoor();
		Assert.Equal(0.62, outdoor.GetLmf(CieMfLuminaireType.OpenLuminaireClass1, CieMfPollutionCategory.LightlyPolluted, 1.0), 6);
		Assert.Equal(0.75, outdoor.GetBuildingOpeningPollutionFactor(CieMfPollutionCategory.LightlyPolluted, CieMfEnvironmentConditions.BanlieuesProcheDeLaVille), 6);
		Assert.Equal(1, outdoor.GetLlmf(CieMfLampType.LED, 50000, false));
		Assert.Equal(12000, outdoor.GetLampSurvivalTime(CieMfLampType.Fluorescent));

		// User-defined curve, linear between the points.
		Assert.Equal(0.85, indoor.GetUserDefinedLlmf(new[] { 0, 10000, 20000 }, new[] { 1, 0.9, 0.8 }, 3, 15000, false), 6);
		Assert.Equal(0, indoor.GetUserDefinedLsf(new[] { 0, 10000, 20000 }, new[] { 1, 0.9, 0.8 }, 3, 25000, false));
	}

	[Fact]
	public void J18_JiegMaintenanceFactors()
	{
		var indoor = new JiegMfCalculatorForIndoor();
		Assert.Equal(0.91, indoor.GetMfForOther(JiegMfLuminaireType.LED_DUSTPROOF, JiegMfLampType.FLUORESCENT_T5HE, JiegMfEnvironment.Good), 6);
		Assert.Equal(0.91, indoor.GetMfForLed(JiegMfLuminaireType.LED_OPEN, JiegMfLampType.LED_ML70_40, JiegMfEnvironment.Normal, JiegMfLifetime._12000h), 6);
		Assert.Equal(0.8, indoor.GetUserDefinedMf(new[] { 1d, 3 }, new Dictionary<JiegMfEnvironment, double[]> { { JiegMfEnvironment.Good, new[] { 0.9, 0.7 } } }, JiegMfEnvironment.Good, 2), 6);
		Assert.Equal(50000, new JiegMfCalculatorForOutdoor().GetLampChangingInterval(JiegMfLifetime._50000h));
	}

	[Fact]
	public void J19_EnergyEfficiencyClass()
	{
		// Best 60° cone of a cosine: at the nadir, sin²60° = 75 % of the flux (< 80 %): its flux is
		// the useful flux. Pref = 0.88·√750 + 0.049·750 = 60.85 W; EEI = 10 W / 60.85 W = 0.164 -> A+.
		var method = new EnergyEfficencyMethod(Luminaires.LambertianAllPlanes());
		method.GetEnergyEfficiencyClass(LampType.Other, 10, false, false);
		Assert.Equal(LampModel.CosinusPhi, method.LampModel);
		Assert.Equal((LampType.Other, 10d), (method.LampType, method.EffectivePower));
		Assert.Equal(0, method.ConeDirection.ThetaInDegree);
		Assert.InRange(method.PhiUse, 740, 800);
		Assert.Equal(10 / (0.88 * Math.Sqrt(method.PhiUse) + 0.049 * method.PhiUse), method.EnergyEfficiencyIndex, 9);
		Assert.Equal("A+", method.EnergyEfficiencyClass);
		// From 4000 lm lamps at 40 W the useful flux is in lm: 0.75 · 4000 lm = 3000 lm, Pref = 0.07341 · 3000
		// = 220.2 W, EEI = 40 W / 220.2 W = 0.18 -> A (per 1000 lm it would be 40 W / 60.85 W = 0.66 -> C).
		var lamps4000 = new EnergyEfficencyMethod(Luminaires.LambertianAllPlanes(4000));
		lamps4000.GetEnergyEfficiencyClass(LampType.Other, 40, false, false);
		Assert.Equal(4 * method.PhiUse, lamps4000.PhiUse, 6);
		Assert.Equal("A", lamps4000.EnergyEfficiencyClass);
	}

	[Fact]
	public void J20_EmergencySpacing()
	{
		// 100 lm absolute cosine at h = 2.5 m: I0 = 31.83 cd; between two luminaires at spacing s the
		// centre line gets 2·I0·h²/(h² + s²/4)² = 1 lx at s = 7.40 m.
		var data = Luminaires.Lambertian(100, true, 100);
		var method = AnalyticsModule.CreateEmergencySpacingTableMethodV2();
		// To the wall a single luminaire gives I0·h²/(h² + d²)² = 1 lx at d = 2.80 m.
		var d2019 = method.CalculateEmergencyDistancesDinEn1838_2019(data, new[] { 2.5 }, 1, 0.5, 40, 2);
		Assert.Equal(7.4, d2019[0].DistanceAxialAxial, 6);
		Assert.Equal(2.8, d2019[0].DistanceBorderAxial, 6);
		// 2025: 1 lx over the whole 2 m width, i.e. also 1 m off the line: 2·I0·h²/(h² + s²/4 + 1)² = 1 lx
		// holds at s = 7.0 m (1.05 lx) and fails at 7.2 m (0.97 lx).
		var d2025 = method.CalculateEmergencyDistancesDinEn1838_2025(data, new[] { 2.5 }, 1, 40, 2);
		Assert.Equal(7.0, d2025[0].DistanceAxialAxial, 6);
		var panic = method.CalculateAntiPanicDistancesDinEn1838(data, new[] { 3, 2.5 }, 0.5, 40);
		Assert.Equal(panic[1].DistanceAxialAxial, panic[1].DistanceTransverseTransverse);
		Assert.Equal(panic.Select(d => (d.LightPointHeight, d.DistanceAxialAxial, d.DistanceBorderAxial)),
			method.CalculateAntiPanicDistancesDinEn1838Parallel(data, new[] { 3, 2.5 }, 0.5, 40).OrderByDescending(d => d.LightPointHeight)
				.Select(d => (d.LightPointHeight, d.DistanceAxialAxial, d.DistanceBorderAxial)));
		Assert.True(panic[0].DistanceAxialAxial > panic[1].DistanceAxialAxial);
		var v1 = new EmergencySpacingTableMethod(new SpacingTableInputParams { EMinCenterLine = 1, EMinHalfWidth = 0.5, EscapeRouteWidth = 2, MaxDiversity = 40 }, data);
		Assert.Equal(7.40, v1.CalculateEntry(2.5).DistanceAxialAxial, 1);
		Assert.Equal(2.80, v1.CalculateEntry(2.5).DistanceAxialWall, 1);
	}

	[Fact]
	public void J20_EmergencySpacing2019TransverseChecksTheHalfWidthAcrossTheRoute()
	{
		// A rotationally symmetric luminaire lights the route the same way along and across:
		// 1 m off the line (half of a 2 m route) a single cosine gives 0.5 lx at d = 2.8 m both ways.
		var data = Luminaires.Lambertian(100, true, 100);
		var d = AnalyticsModule.CreateEmergencySpacingTableMethodV2().CalculateEmergencyDistancesDinEn1838_2019(data, new[] { 2.5 }, 1, 0.5, 40, 2)[0];
		Assert.Equal(d.DistanceBorderAxial, d.DistanceBorderTransverse, 6);
		Assert.Equal(d.DistanceAxialAxial, d.DistanceTransverseTransverse, 6);
	}

	[Fact]
	public void J20_LegacyTableSplitsALongLuminaireAroundItsOwnPosition()
	{
		// 600 mm at 2.5 m is longer than 0.2·h, so each luminaire becomes two 50 lm sources 0.3 m
		// apart; both sit within 0.15 m of their luminaire, so the spacing stays that of a point (7.4 m).
		var data = Luminaires.Lambertian(100, true, 600);
		var v1 = new EmergencySpacingTableMethod(new SpacingTableInputParams { EMinCenterLine = 1, EMinHalfWidth = 0.5, EscapeRouteWidth = 2, MaxDiversity = 40 }, data);
		var entry = v1.CalculateEntry(2.5);
		Assert.Equal(7.4, entry.DistanceAxialAxial, 1);
		Assert.Equal(7.4, entry.DistanceTransverseAxial, 1);
	}

	[Fact]
	public void J21_ModuleAsTheOldCallersUseIt()
	{
		var data = Luminaires.Lambertian();
		var table = AnalyticsModule.CreateUgrCalculator(data, UgrShr.Shr025, 0d, 2d).GetUgrTableResults();
		var direct = new UgrCalculation(data, UgrShr.Shr025, 0).GetUgrTableResults();
		Assert.Equal(direct.GetUgrValue(Reflection.Rho705020, RoomSizeX.H4, RoomSizeY.H4, ViewDirection.AcrossToLuminaire),
			table.GetUgrValue(Reflection.Rho705020, RoomSizeX.H4, RoomSizeY.H4, ViewDirection.AcrossToLuminaire), 9);
		Assert.Equal(0.75, AnalyticsModule.CreateCieCalculator().GetFluxCode(data, 0).Fc2, 2);
	}

	[Fact]
	public void J14_UgrTableEveryRoomScalesWithTheLuminance()
	{
		// Half the luminous area doubles every luminance, so every room of the table gains exactly
		// 8·log10(2): no room may carry a sum over from the room before it.
		var data = Luminaires.Lambertian(1000, false, 600);
		var full = new UgrCalculation(data, UgrShr.Shr025, 0).GetUgrTableResults();
		var half = new UgrCalculation(Luminaires.Make(new[] { 0d }, data.Intensities, Landeno.PhotometrySuite.Core.Enums.LdtSymmetry.Symmetry1, 1000, false, 600, 300), UgrShr.Shr025, 0).GetUgrTableResults();
		foreach (var (x, y) in new[] { (RoomSizeX.H2, RoomSizeY.H3), (RoomSizeX.H4, RoomSizeY.H4), (RoomSizeX.H8, RoomSizeY.H12) })
			Assert.Equal(full.GetUgrValue(Reflection.Rho705020, x, y, ViewDirection.Crosswise) + 8 * Math.Log10(2),
				half.GetUgrValue(Reflection.Rho705020, x, y, ViewDirection.Crosswise), 6);
		Assert.Equal(full.CorrectionSummands[ViewDirection.Crosswise] + 8 * Math.Log10(2), half.CorrectionSummands[ViewDirection.Crosswise], 6);
	}
}
