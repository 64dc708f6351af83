/*
 * Round-trip tests for ULD products in SLD compound files. BuildProduct assembles a full tree:
 * product, data item with an embedded TALSALIO model, LEO, lamp data with a black-body spectrum
 * and a picture, and photometry. The tests save this tree to a file or byte array and check each
 * part and its back-references after loading. Other tests cover the black-body spectrum generator,
 * readability checks on foreign files and the replacement of a missing spectrum. They also check
 * that each part's contents stream ends where writing ends, and that the derived photometric
 * maxima and cutoffs are recomputed when values are replaced.
 */
using OblaNix.Impl.MathTypes;
using SixLabors.ImageSharp.PixelFormats;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.Picture;
using UnifiedLuminaireDataTools.Abstract.Sld;
using UnifiedLuminaireDataTools.Abstract.Spectrum;
using UnifiedLuminaireDataTools.Impl.DataItem;
using UnifiedLuminaireDataTools.Impl.Filter;
using UnifiedLuminaireDataTools.Impl.LampData;
using UnifiedLuminaireDataTools.Impl.LightEmittingObj;
using UnifiedLuminaireDataTools.Impl.Photometry;
using UnifiedLuminaireDataTools.Impl.Picture;
using UnifiedLuminaireDataTools.Impl.Sld;
using UnifiedLuminaireDataTools.Impl.Spectrum;
using UnifiedLuminaireDataTools.Impl.Uld;
using Xunit;

namespace Landeno.Tests.Uld;

public class UldFileTests
{
	/// <summary>
	/// Key into the Texts collections; the same key must be used when reading back.
	/// </summary>
	private const ushort English = 9;

	private static UldProduct BuildProduct(int articleId)
	{
		// GlobalId is built from the decimal article id: 0x1234 gives "G-4660".
		var product = new UldProduct { ArticleId = articleId, Manufacturer = "Landeno", Currency = "EUR", GlobalId = "G-" + articleId };
		product.Texts[English].ArticleName = "Downlight";
		product.Texts[English].TenderText = "Recessed downlight";

		var item = new UldDataItem { Manufacturer = "Landeno", Size = new Vector3D(0.2, 0.2, 0.1), TALSALIOName = "Body" };
		item.Texts[English].OrderNo = "DL-1";
		item.RotateParams.AxisParams[2].IsRotatable = true;
		// The 3D model is an OblaNix TALSALIO stored inside the ULD data item.
		item.Model3D = new OblaNix.Impl.TalsalioDescr { DataItem = new OblaNix.Impl.DataItem.DataItem { Size = new Vector3D(0.2, 0.2, 0.1) } };
		product.DataItems.Add(item);

		var leo = new UldLightEmittingObject(false) { Name = "LEO 1", Size = new Vector3D(0.1, 0.1, 0), Id = 3, IsAbsolutePhotometry = true };
		leo.MaintenanceFactors.Intervals = [1000, 2000];
		leo.MaintenanceFactors.CleanFactors = [0.95, 0.9];
		leo.LampSelectionDatas.Add(new LampSelectionData { LampType = "LED", Power = 12 });
		item.LightEmittingObjs.Add(leo);

		var lamp = new UldLampData { TotalFlux = 1200, ColorTemperature = 4000, LampType = "LED", SpectrumName = "4000K" };
		// A 4000 K black-body spectrum with 81 samples from 380 to 780 nm, as asserted after
		// loading.
		lamp.SpectrumData = SpectrumGenerator.CreateBlackBodySpectrum(4000).Data;
		lamp.MaintenanceFactors.BurningTimes = [1000, 50000];
		lamp.Texts[English].Description = "Module";
		lamp.Pictures.Add(new UldPicture(TestData.Png(8, 6, new Rgba32(200, 10, 10))));
		leo.LampDatas.Add(lamp);

		leo.PhotometricObject = new UldPhotometricObject
		{
			Name = "LDT",
			CAngles = [0, 90, 180, 270],
			GAngles = [0, 45, 90],
			IntensityValues = [300, 200, 10, 300, 210, 11, 300, 200, 10, 300, 190, 9],
			GLuminanceMax = 65,
		};
		return product;
	}

	[Fact]
	public void J44_UldProductIsSavedAndLoadedWithItsParts()
	{
		var path = TestData.TempFile(".sld");
		var sld = new SldProduct();
		sld.Products.Add(BuildProduct(0x1234));
		sld.SaveFile(path);

		var loaded = new SldProduct();
		loaded.LoadFile(path);
		// The file is deleted right after loading; all assertions below use only the loaded
		// objects.
		File.Delete(path);

		// Loading rebuilds the concrete ULD types, not just the abstract ones.
		var product = Assert.IsType<UldProduct>(Assert.Single(loaded.Products));
		Assert.Equal((0x1234, "Landeno", "EUR", "G-4660"), (product.ArticleId, product.Manufacturer, product.Currency, product.GlobalId));
		Assert.Equal("Recessed downlight", product.Texts[English].TenderText);
		var item = Assert.IsType<UldDataItem>(Assert.Single(product.DataItems));
		// Loading sets the back-reference from the item to its product.
		Assert.Same(product, item.Product);
		Assert.Equal(("DL-1", "Body", 0.2), (item.Texts[English].OrderNo, item.TALSALIOName, item.Size.X));
		Assert.True(item.RotateParams.AxisParams[2].IsRotatable);
		Assert.Equal(0.1, item.Model3D.DataItem.Size.Z);
		var leo = Assert.Single(item.LightEmittingObjs);
		Assert.Equal(("LEO 1", 3, true), (leo.Name, leo.Id, leo.IsAbsolutePhotometry));
		Assert.Equal(new[] { 0.95, 0.9 }, leo.MaintenanceFactors.CleanFactors);
		Assert.Equal(12, Assert.Single(leo.LampSelectionDatas).Power);
		var lamp = Assert.Single(leo.LampDatas);
		Assert.Equal((1200d, 4000, "4000K", "Module"), (lamp.TotalFlux, lamp.ColorTemperature, lamp.SpectrumName, lamp.Texts[English].Description));
		// The stored intensities must match a fresh 4000 K spectrum exactly.
		Assert.Equal(SpectrumGenerator.CreateBlackBodySpectrum(4000).Data.Intensities, lamp.SpectrumData.Intensities);
		Assert.Equal(81, lamp.SpectrumData.WaveLengths.Length);
		var picture = Assert.Single(lamp.Pictures);
		// PNG output is the same for the same input, so the picture size equals the byte length of
		// a newly built PNG.
		Assert.Equal((TestData.Png(8, 6, new Rgba32(200, 10, 10)).Length, PictureFormat.PNG), (picture.Size, picture.Format));
		var photometry = leo.PhotometricObject;
		// The photometry also gets its back-reference to the owning LEO.
		Assert.Same(leo, photometry.UldLightEmittingObject);
		Assert.Equal(("LDT", 65d), (photometry.Name, photometry.GLuminanceMax));
		Assert.Equal(new double[] { 300, 200, 10, 300, 210, 11, 300, 200, 10, 300, 190, 9 }, photometry.IntensityValues);
	}

	[Fact]
	public void J44_SldContainerWithTwoProductsRoundTrips()
	{
		var sld = new SldProduct();
		sld.Products.Add(BuildProduct(1));
		// A second, minimal product shows that optional parts may be missing.
		sld.Products.Add(new UldProduct { ArticleId = 255, Manufacturer = "Other" });
		sld.Attributes["Catalogue"] = "2026";
		sld.Operations.Add(new SldOperation(sld) { ArticleId = 255, OperationType = SldOperationType.AddAlways });

		var data = sld.SaveToArray();
		// IsFileReadable also accepts the in-memory bytes.
		Assert.True(new SldProduct().IsFileReadable(data));
		var loaded = new SldProduct();
		loaded.LoadFile(data);

		// Sorting makes the check independent of the order in which products are loaded.
		Assert.Equal(new[] { 1, 255 }, loaded.Products.Select(x => x.ArticleId).OrderBy(x => x));
		Assert.Equal("Other", loaded.Products.Single(x => x.ArticleId == 255).Manufacturer);
		Assert.Equal("2026", loaded.Attributes["Catalogue"]);
		var operation = Assert.Single(loaded.Operations);
		Assert.Equal((255, SldOperationType.AddAlways), (operation.ArticleId, operation.OperationType));
		// Versions are compared through their text form.
		Assert.Equal(sld.Version.ToString(), loaded.Version.ToString());
	}

	[Fact]
	public void J44_BlackBodySpectrumFollowsPlancksLaw()
	{
		// At 2000 K the spectrum is normalised so that its largest sample is 1.
		var spectrum = SpectrumGenerator.CreateBlackBodySpectrum(2000);

		Assert.Equal(SpectrumType.BlackBodySpectrum, spectrum.Type);
		Assert.Equal(380, spectrum.Data.WaveLengths[0]);
		Assert.Equal(780, spectrum.Data.WaveLengths[80]);
		// Below about 3700 K the radiance rises over the whole range, so 780 nm is the maximum.
		Assert.Equal(1, spectrum.Data.Intensities[80], 12);
		// Each sample must be strictly larger than the one before it.
		Assert.True(spectrum.Data.Intensities.Zip(spectrum.Data.Intensities.Skip(1), (a, b) => a < b).All(x => x));
		var at3000 = SpectrumGenerator.CreateBlackBodySpectrum(3000).Data.Intensities;
		// By Wien's law, the peak at 3000 K lies near 2.898e6 / 3000 ≈ 966 nm, beyond 780 nm, so
		// the last sample is again 1.
		Assert.Equal(1, at3000[80], 12);
		// A hotter body gives relatively more at 380 nm after normalisation.
		Assert.True(at3000[0] > spectrum.Data.Intensities[0]);
		// 999 K is rejected.
		Assert.Throws<ArgumentOutOfRangeException>(() => SpectrumGenerator.CreateBlackBodySpectrum(999));
	}

	[Fact]
	public void J44_FileThatIsNoCompoundFileIsNotReadable()
	{
		var path = TestData.TempFile(".sld");
		File.WriteAllText(path, "EULUMDAT is not a compound file");
		var sld = new SldProduct();

		// Plain text is not a compound file: IsFileReadable returns false, while LoadFile throws
		// the OpenMcdf format exception.
		Assert.False(sld.IsFileReadable(path));
		Assert.Throws<OpenMcdf.FileFormatException>(() => sld.LoadFile(path));
		File.Delete(path);
		// A missing file also gives false instead of an exception.
		Assert.False(sld.IsFileReadable(path));
	}

	[Fact]
	public void CompoundFileWithOtherItemsIsNotAnSld()
	{
		var path = TestData.TempFile(".m4d");
		var m4d = new OblaNix.Impl.M4dDescr();
		m4d.CreateNewM4D();
		m4d.SaveFile(path);

		// An M4D is a compound file too, but its entries do not make it an SLD.
		Assert.False(new SldProduct().IsFileReadable(path));
		File.Delete(path);
	}

	[Fact]
	public void LampWithoutSpectrumGetsBlackBodyOfItsColourTemperature()
	{
		var sld = new SldProduct();
		var product = BuildProduct(7);
		var lamp = product.DataItems[0].LightEmittingObjs[0].LampDatas[0];
		// An empty spectrum with 500 K; after loading, the lamp reports 3000 K, its name and
		// colour text, and the 3000 K black-body spectrum.
		lamp.SpectrumData = new SpectrumData();
		lamp.ColorTemperature = 500;
		sld.Products.Add(product);

		var loaded = new SldProduct();
		loaded.LoadFile(sld.SaveToArray());

		var loadedLamp = loaded.Products[0].DataItems[0].LightEmittingObjs[0].LampDatas[0];
		Assert.Equal((3000, "3000K", "3000K"), (loadedLamp.ColorTemperature, loadedLamp.SpectrumName, loadedLamp.Texts[English].Color));
		Assert.Equal(KnownSpectrumContainer.CreateBlackBody3000K().Data.Intensities, loadedLamp.SpectrumData.Intensities);
	}

	/// <summary>
	/// These subclasses expose the protected SaveContents to the Write helper; LeoContents passes
	/// false to the base constructor, as BuildProduct does.
	/// </summary>
	private sealed class LeoContents() : UldLightEmittingObject(false)
	{
		public long Written(out long length) => Write(SaveContents, out length);
	}

	private sealed class LampContents : UldLampData
	{
		public long Written(out long length) => Write(SaveContents, out length);
	}

	private sealed class PhotometryContents : UldPhotometricObject
	{
		public long Written(out long length) => Write(SaveContents, out length);
	}

	private sealed class FilterContents : Filter
	{
		public long Written(out long length) => Write(SaveContents, out length);
	}

	/// <summary>
	/// Runs save on a fresh stream and returns the final position, with the stream length as out
	/// value. Flush pushes any buffered bytes into the stream before both are read.
	/// </summary>
	private static long Write(Action<OblaNix.Impl.System.BinaryWriter> save, out long length)
	{
		using var stream = new MemoryStream();
		using var writer = new OblaNix.Impl.System.BinaryWriter(stream);
		save(writer);
		writer.Flush();
		length = stream.Length;
		return stream.Position;
	}

	[Fact]
	public void PresizedContentsStreamsEndWhereTheWritingEnds()
	{
		var product = BuildProduct(1);
		var source = product.DataItems[0].LightEmittingObjs[0];
		var leo = new LeoContents { Name = source.Name, MaintenanceFactors = source.MaintenanceFactors };
		leo.LampSelectionDatas.AddRange(source.LampSelectionDatas);
		leo.Texts[English].DisplayName = "Main";
		var lamp = new LampContents { SpectrumData = source.LampDatas[0].SpectrumData, SpectrumName = "4000K", LampType = "LED" };
		lamp.Texts[English].ArticleNo = "M-1";
		var photometry = new PhotometryContents { CAngles = [0, 180], GAngles = [0, 90], IntensityValues = [1, 2, 3, 4], HalfValueAngles = [30], LuminanceValues = [5] };
		var filter = new FilterContents { SpectrumName = "Red" };
		filter.Texts[English].ArticleName = "Filter";

		// The out variables are filled as the first array is built, before the second array reads
		// them. If a SaveContents made the stream longer than it writes, length would exceed
		// position.
		foreach (var written in new[] { leo.Written(out var l1), lamp.Written(out var l2), photometry.Written(out var l3), filter.Written(out var l4) }
			.Zip(new[] { l1, l2, l3, l4 }, (position, length) => (position, length)))
		{
			Assert.Equal(written.length, written.position);
		}
	}

	[Fact]
	public void J44_NewValuesReplaceTheMaximaAndCutoffsOfTheOldOnes()
	{
		var photometry = new UldPhotometricObject { CAngles = [0, 180], GAngles = [0, 45, 90] };
		photometry.IntensityValues = [500, 300, 100, 500, 300, 100];
		photometry.LuminanceValues = [9000, 10, 10, 9000, 10, 10];
		// A weaker luminaire with nothing at 90°: maxima and the upper cutoff come from it alone.
		photometry.IntensityValues = [100, 200, 0, 100, 200, 0];
		photometry.LuminanceValues = [10, 20, 30, 10, 20, 30];
		// 200 first appears at C 0, G 45.
		Assert.Equal((200d, 0d, 45d), (photometry.IMax, photometry.CIMax, photometry.GIMax));
		Assert.Equal((90d, 180d), (photometry.CutoffBelow, photometry.CutoffAbove));
		// 30 appears at G 90 in both planes; C 180 is reported.
		Assert.Equal((30d, 180d, 90d), (photometry.LuminanceMax, photometry.CLuminanceMax, photometry.GLuminanceMax));
	}
}
