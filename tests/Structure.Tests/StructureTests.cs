/*
 * Checks the structure layer against the sample database. It covers how DBA reads articles, lamps,
 * parents and statuses, and the catalogue cache. It writes articles as ULD compound files, reads
 * them back with UldProduct and sends ULD files into a project folder. It also covers repair and
 * compaction, manufacturer features, photometry correction, PDF naming, the attribute XML import
 * and accessories serialized as JSON. Most tests open the connection through DbaConnectionScope,
 * which leaves it closed afterwards. Each test works on its own fresh database.
 */
using System.Data;
using Newtonsoft.Json;
using Structure;
using Structure.LUMsearchManufFeatures.Container;
using Structure.LUMsearchManufFeatures.Features;
using Structure.LumSearchDataAccess.DataStructure;
using Structure.LumSearchDataAccess.XmlImporter;
using Structure.PhotometryCorrection.Implementation;
using Structure.RalneRen;
using Structure.ULDAccessories;
using Structure.ULDAccessories.ULDModifications;
using StructureEnums;
using UnifiedLuminaireDataTools.Abstract.Photometry;
using UnifiedLuminaireDataTools.Impl.Uld;
using Xunit;
using File = Structure.File;

namespace Landeno.Tests.Structure;

public class StructureTests
{
	[Fact]
	public void J51_DbaReadsArticlesWithLampsLeosFilesAndTexts()
	{
		var dba = new DBA(SampleCatalogue.Create());
		// The closed state checked after the block shows that the scope closes the connection it
		// opened.
		using (new DbaConnectionScope(dba))
		{
			// The property is looked up as "dbstructure" although it was stored as DBStructure.
			Assert.Equal("2.1", dba.GetDatabaseStatus("dbstructure"));
			// Excluding the incomplete status leaves luminaire 1 as the only row.
			var table = dba.GetLuminaireTableWithoutStatus(ArticleStatus.IncompleteArticle);
			Assert.Equal(1, Convert.ToInt32(Assert.Single(table.Rows.Cast<DataRow>())["ArticleNodeID"]));

			var article = dba.GetLuminaireUsingFileCache(1, 1031);
			Assert.Equal("Einbauleuchte", article.Name.Content);
			// 2057 has no name row of its own, so GetName gives the language-0 text.
			Assert.Equal("Downlight", article.GetName(2057));
			// The number is stored only in language 0, yet it is found for 1031.
			Assert.Equal("DL-1", article.GetNumber(1031));
			Assert.Equal("Landeno", article.Manufacturer);
			Assert.Equal("dl1.png", article.Picture.FileName);
			// Only the files directly under the luminaire, 10 to 15, are listed; files under the
			// application and the LEO are not.
			Assert.Equal(new[] { 10, 11, 12, 13, 14, 15 }, article.Files.Select(f => f.ID));
			Assert.Equal([1, 2, 3], article.Picture.BinaryContent);

			var leo = Assert.Single(Assert.Single(ULDEngine.GetDataItems(article)).LEOList);
			Assert.Equal(SampleCatalogue.Ldc, leo.LightEmittingSurface.LDC.BinaryContent);
			Assert.Equal(1000, leo.LampData.Lamp.LampData.Flux);
			Assert.True(leo.LampData.Lamp.LampData.IsAbsolutePhotometry);
			Assert.Equal(12, leo.LampData.Equip.TotalLoad);
			Assert.False(ULDEngine.HasArticleInvalidPhotometries(article));

			// The incomplete luminaire: its LEO has no LDC and its lamp no flux.
			Assert.True(ULDEngine.HasArticleInvalidPhotometries(dba.GetIncompleteLuminaire(30)));
			// GetLampList(0) lists lamp 33 of the incomplete luminaire too, while
			// SearchLampNodes(1) finds only lamp 23.
			Assert.Equal([23, 33], dba.GetLampList(0).Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["ID"])));
			Assert.Equal([23], dba.SearchLampNodes(1));
			Assert.Equal(1000, dba.GetLampUsingFileCache(23, 0).LampData.Flux);
			// The first Geometry parent of lamp 23 is the nearest one, LEO 21. With 3 as the type,
			// the single parent is luminaire 1.
			Assert.Equal(21, dba.GetParentNodes(23, NodeTypes.Geometry).First().Id);
			Assert.Equal(1, dba.GetParentNodes(23, 3).Single().Id);
		}

		Assert.Equal(ConnectionState.Closed, dba.State);
	}

	[Fact]
	public void J51_CacheKeepsArticlesOnlyWhenSwitchedOn()
	{
		// ArticleCacheLimit = 1 leaves room for one article.
		var dba = new DBA(SampleCatalogue.Create()) { UseCatalogueCache = true, ArticleCacheLimit = 1 };
		using var scope = new DbaConnectionScope(dba);
		var first = dba.GetLuminaireUsingFileCache(1, 0);
		// A repeated read of a cached article returns the same instance.
		Assert.Same(first, dba.GetLuminaireUsingFileCache(1, 0));
		// Reading luminaire 30 pushes luminaire 1 out of the single slot, so the next read builds
		// a new object.
		dba.GetLuminaireUsingFileCache(30, 0);
		Assert.NotSame(first, dba.GetLuminaireUsingFileCache(1, 0));
		// With the cache off, every read builds a new article.
		dba.UseCatalogueCache = false;
		Assert.NotSame(dba.GetLuminaireUsingFileCache(1, 0), dba.GetLuminaireUsingFileCache(1, 0));
	}

	[Fact]
	public void J51_UldReadyLuminaireIsSavedAsUld()
	{
		var dba = new DBA(SampleCatalogue.Create());
		var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".uld");
		using (new DbaConnectionScope(dba))
		{
			// Spectrum node 50 is added under lamp 23 before the ULD is made, so the lamp carries
			// spectrum data.
			dba.ExecuteDBNonQuery("INSERT INTO Node (Id, NodeTypeID, NodeSubTypeID, InternalName, Status, DialDefined) VALUES (50, ?, 0, '4000K', 0, 1)", SampleCatalogue.Parameters((int)NodeTypes.Spectrum));
			dba.ExecuteDBNonQuery("INSERT INTO NodeList (ParentID, ChildID, SortNo) VALUES (23, 50, 50)");
			// Wavelength and intensity are separated by a tab, one pair per line.
			dba.ExecuteDBNonQuery("INSERT INTO Spectrum (NodeID, Content) VALUES (50, ?)", SampleCatalogue.Parameters("380\t0.25\r\n390\t1"));
			ULDEngine.SaveAsUld(dba.GetUldReadyLuminaire(1, 0), path);
		}

		var product = new UldProduct();
		// The ULD is a compound file, and UldProduct loads from its root storage.
		using (var compoundFile = OblaNix.CompoundFile.CompoundFile.OpenFile(path))
			product.Load(compoundFile.RootStorage);
		System.IO.File.Delete(path);

		// GlobalId comes from InternalIdentifier "dl1".
		Assert.Equal((1, "Landeno", "dl1"), (product.ArticleId, product.Manufacturer, product.GlobalId));
		Assert.Equal(("Downlight", "Einbauleuchte", "DL-1"), (product.Texts[0].ArticleName, product.Texts[1031].ArticleName, product.Texts[1031].OrderNo));
		var item = Assert.Single(product.DataItems);
		// Size comes from housing geometry 20: X 0.2 and Z 0.1.
		Assert.Equal((0.2, 0.1), (item.Size.X, item.Size.Z));
		var leo = Assert.Single(item.LightEmittingObjs);
		Assert.Equal((21, "LEO", true), (leo.Id, leo.Name, leo.IsAbsolutePhotometry));
		var photometry = leo.PhotometricObject;
		Assert.Equal(("leo.ldt", "Landeno", LdtSymmetry.C0C180), (photometry.Name, photometry.Manufacturer, photometry.Symmetry));
		// C0-C180 symmetry expands to four C planes, and each has five gamma angles, so there are
		// 4 × 5 = 20 intensities.
		Assert.Equal([0d, 90, 180, 270], photometry.CAngles);
		Assert.Equal([0d, 45, 90, 135, 180], photometry.GAngles);
		// All planes after the symmetry (C270 is C90), in cd/klm as the file holds them.
		Assert.Equal((100d, 20d, 60d, 20), (photometry.IntensityValues[0], photometry.IntensityValues[10], photometry.IntensityValues[15], photometry.IntensityValues.Length));
		// Index = plane × 5 + gamma step. Index 10 is C180 at gamma 0 (20), and index 15 is C270
		// at gamma 0, mirrored from C90 (60).
		Assert.Equal((100d, 90d, 45d), (photometry.IMax, photometry.CIncrement, photometry.GIncrement));
		Assert.Equal(75.4, photometry.Eta, 1);
		var lamp = Assert.Single(leo.LampDatas);
		// The lamp load of 10 is the lamp's power, and the total load of 12 is the equipment's.
		// The colour temperature text "3000" becomes a number.
		Assert.Equal((23, 1000d, 10d, 12d, 3000), (lamp.ArticleId, lamp.TotalFlux, lamp.LampLoad, lamp.TotalLoad, lamp.ColorTemperature));
		// Spectrum node 50, added above, supplies these values and the name "4000K".
		Assert.Equal([380, 390], lamp.SpectrumData.WaveLengths);
		Assert.Equal([0.25, 1d], lamp.SpectrumData.Intensities);
		Assert.Equal("4000K", lamp.SpectrumName);
	}

	[Fact]
	public void J51_UnreadableLdcGivesThePhotometricObjectWithoutDistribution()
	{
		var dba = new DBA(SampleCatalogue.Create());
		Article article;
		using (new DbaConnectionScope(dba))
			article = dba.GetUldReadyLuminaire(1, 0);
		// The LDT is replaced only on the article in memory, after it has been read.
		ULDEngine.GetDataItems(article)[0].LEOList[0].LightEmittingSurface.LDC.BinaryContent = [1, 2, 3];

		var product = new UldProduct();
		// CreateUld returns the bytes, which are read here from memory without a file.
		using (var compoundFile = OblaNix.CompoundFile.CompoundFile.OpenStream(new MemoryStream(ULDEngine.CreateUld(article))))
			product.Load(compoundFile.RootStorage);
		var photometry = product.DataItems[0].LightEmittingObjs[0].PhotometricObject;
		// The photometric object keeps its name but gets no angles and no intensities.
		Assert.Equal(("leo.ldt", 0, 0), (photometry.Name, photometry.CAngles.Length, photometry.IntensityValues.Length));
	}

	[Fact]
	public void J51_UldIsSentIntoTheRalneRenProjectKeepingFilesOfTheSameName()
	{
		var dba = new DBA(SampleCatalogue.Create());
		// The environment variable points the project folder at a new directory for this run.
		Environment.SetEnvironmentVariable("RALNEREN_PROJECT", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
		Article article;
		using (new DbaConnectionScope(dba))
			article = dba.GetUldReadyLuminaire(1, 1031);
		ULDEngine.CreateULDAndSendToProject(article, false);
		ULDEngine.CreateULDAndSendToProject(article, false);
		ULDEngine.CreateULDAndSendToProject(article, true);

		// Two sends with false keep both files as Downlight.uld and Downlight_1.uld; the send with
		// true adds no third file.
		Assert.Equal(["Downlight.uld", "Downlight_1.uld"], RalneRenHost.ProjectLuminaires().Select(Path.GetFileName));
		var product = new UldProduct();
		using (var compoundFile = OblaNix.CompoundFile.CompoundFile.OpenFile(RalneRenHost.ProjectLuminaires()[0]))
			product.Load(compoundFile.RootStorage);
		// The stored ULD keeps the lamp flux of 1000.
		Assert.Equal(1000d, product.DataItems[0].LightEmittingObjs[0].LampDatas[0].TotalFlux);
	}

	[Fact]
	public void RepairAndCompactShrinksTheDatabaseAndKeepsItsData()
	{
		var path = SampleCatalogue.Create();
		var dba = new DBA(path);
		dba.OpenDBConnection();
		// A 1 MiB blob is written and deleted, which leaves the file larger until it is compacted.
		dba.ExecuteDBNonQuery("INSERT INTO FileContent (ID, FileCategory, Content) VALUES (99, 1, ?)", SampleCatalogue.Parameters(new byte[1 << 20]));
		dba.ExecuteDBNonQuery("DELETE FROM FileContent WHERE ID = 99");
		var size = new FileInfo(path).Length;

		// Compaction leaves the connection closed, and the database can be reopened afterwards.
		dba.RepairAndCompactDatabase();

		Assert.Equal(ConnectionState.Closed, dba.State);
		// The file must shrink by more than half a MiB (1 << 19 bytes), and the data must still be
		// there.
		Assert.True(new FileInfo(path).Length < size - (1 << 19));
		using (new DbaConnectionScope(dba))
			Assert.Equal("Einbauleuchte", dba.GetLuminaireUsingFileCache(1, 1031).Name.Content);
		// No intermediate .compacted file is left beside the database.
		Assert.False(System.IO.File.Exists(path + ".compacted"));
	}

	[Fact]
	public void J52_LumSearchFeaturesOfAnArticle()
	{
		var dba = new DBA(SampleCatalogue.Create());
		Article article;
		using (new DbaConnectionScope(dba))
			article = dba.GetLuminaireUsingFileCache(1, 0);
		var features = article.LUMSearchManufFeatures;

		// Files 11 and 12 share the internal name LUMsearchPDF1, so they form one PDF of type 1
		// with files keyed by language id as strings.
		var pdf = Assert.Single(features.GetAllAdditionalPDFs());
		Assert.Equal((LUMsearchManufFeatureAddtionalPDFTypes)1, pdf.LUMsearchManufFeatureAdditionalPDFType);
		Assert.Equal(["1031", "2057"], pdf.Files.Keys.OrderBy(k => k));
		Assert.Equal("dl1_en.pdf", pdf.Files["2057"].FileName);

		var links = features.GetDeeplinks();
		Assert.Equal("https://landeno.example/de/dl1", links["1031"]);
		Assert.Equal("https://landeno.example/en/dl1", links["2057"]);

		// Features are picked by subtype: file 13 is a product picture, 14 a sketch and 15 a
		// photometric file.
		Assert.Equal([13], features.GetAllAdditionalProductPictures().Select(f => f.ID));
		Assert.Equal([14], features.GetAllSketches().Select(f => f.ID));
		Assert.Equal([15], features.GetAllPhotometricFiles().Select(f => f.ID));
		var application = Assert.Single(features.GetAllApplications());
		// Application texts are keyed "en" for language 0 and "1031" for German.
		Assert.Equal("Office", application.Name["en"]);
		Assert.Equal("Buero", application.Name["1031"]);
		Assert.Equal("Open plan offices", application.Description["en"]);
		Assert.Equal("office.jpg", application.Image.FileName);
	}

	[Fact]
	public void J52_PhotometryCorrectionMakesRelativePhotometryAbsolute()
	{
		var modifier = new PhotometryModifier();
		var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "c0c180.ldt");
		var relative = new File { FileName = "c0c180.ldt", BinaryContent = System.IO.File.ReadAllBytes(path) };
		Assert.False(modifier.IsAbsolutePhotometry(relative));

		// LOR 75.4 % lies beyond a 5 % tolerance of 100 %, so the checked conversion refuses it.
		Assert.False(modifier.TryConvertRelativeToAbsolute(relative, out var refused, 5));
		Assert.Null(refused);

		// With no tolerance given, the same conversion succeeds.
		Assert.True(modifier.TryConvertRelativeToAbsolute(relative, out var absolute));
		Assert.True(modifier.IsAbsolutePhotometry(absolute));
		var before = modifier.ConvertStructureFiletoIPhotometryObject(relative);
		var after = modifier.ConvertStructureFiletoIPhotometryObject(absolute);
		// The lamp flux of 2000 lm turns 100 cd/klm into 200 cd.
		Assert.Equal(before.Calculations.GetMaxIntensity() * 2000 / 1000, after.Calculations.GetMaxIntensity(), 1);
	}

	[Fact]
	public void J52_PdfNameWithoutNumberGivesNoPdfs()
	{
		var article = new Article();
		article.Files.Add(new File { NodeSubType = 61, InternalName = "LUMsearchPDF1", LanguageID = 1031 });
		// One file named LUMsearchPDF1 gives one PDF.
		Assert.Single(new RealDataPdfProvider().GetPdfs(article));
		article.Files.Add(new File { NodeSubType = 61, InternalName = "LUMsearchPDFx" });
		// A single file with a non-numeric suffix empties the whole result; it is not just that
		// file that is dropped.
		Assert.Empty(new RealDataPdfProvider().GetPdfs(article));
	}

	/// <summary>
	/// The XML holds one group with German and English names, and a numeric attribute with a
	/// textual detail under it. It also holds a tagging attribute in group 6, which the import does
	/// not keep.
	/// </summary>
	private const string AttributeXml = """
		<Export>
		  <ArticleAttributeGroup Id="5" ReplicationId="g5"><InternalName>Light</InternalName>
		    <LocalizedNames><Name><Locale>de</Locale><Text>Licht</Text></Name><Name><Locale>en</Locale><Text>Light</Text></Name></LocalizedNames>
		  </ArticleAttributeGroup>
		  <ArticleAttributes>
		    <NumericArticleAttribute Id="101" ReplicationId="9a4dae654495496782fe518ef399203f"><AttributeGroupId>5</AttributeGroupId>
		      <InternalName>Wattage</InternalName><RangeBehaviour>Range</RangeBehaviour>
		      <LocalizedNames><Name><Locale>de</Locale><Text>Leistung</Text></Name></LocalizedNames>
		      <Details><TextualArticleAttribute Id="102" ReplicationId="d102"><InternalName>Note</InternalName></TextualArticleAttribute></Details>
		    </NumericArticleAttribute>
		    <TaggingArticleAttribute Id="103" ReplicationId="t103"><AttributeGroupId>6</AttributeGroupId><InternalName>Other</InternalName></TaggingArticleAttribute>
		  </ArticleAttributes>
		</Export>
		""";

	[Fact]
	public void J53_AttributeXmlImportAndAttributeDataAccess()
	{
		var path = SampleCatalogue.Create();
		new LumSearchXmlImporter { TargetFile = path }.ImportXml(AttributeXml);
		// Importing again replaces the rows of the same ids.
		new LumSearchXmlImporter { TargetFile = path }.ImportXml(AttributeXml);

		var dba = new DBA(path);
		using var scope = new DbaConnectionScope(dba);
		var attributes = dba.ExecuteDBQuery("SELECT AttributeID, ParentID, GroupID, AttributeType FROM LS_Attribute ORDER BY AttributeID");
		// Detail 102 is stored with parent 101, and attribute 103 is absent.
		Assert.Equal([101, 102], attributes.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["AttributeID"])));
		Assert.Equal(101, Convert.ToInt32(attributes.Rows[1]["ParentID"]));
		var groupTexts = dba.ExecuteDBQuery("SELECT LanguageID, DisplayName FROM LS_AttributeGroupText ORDER BY LanguageID");
		// The locales de and en become language ids 1031 and 2057.
		Assert.Equal([1031, 2057], groupTexts.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["LanguageID"])));

		// The numeric range value is stored as the text "10;50".
		dba.ExecuteDBNonQuery("INSERT INTO LS_AttributeValues (ArticleNodeID, AttributeID, SingleValue) VALUES ([Article:], [Attribute:], [Value:])",
			SampleCatalogue.Parameters(1, 101, "10;50"));
		var attribute = Assert.Single(dba.LumsearchDataAccess.GetAttributesByArticleId(1));
		Assert.Equal("Leistung", attribute.Translations.Single(t => t.Key == 1031).Value);
		var range = new NumericRangeAttributeData(attribute).Value;
		// The semicolon splits the value into min 10 and max 50.
		Assert.Equal((10d, 50d), (range.Min, range.Max));
		// Luminaire 30 has no attribute values, so the list is empty.
		Assert.Empty(dba.LumsearchDataAccess.GetAttributesByArticleId(30));
	}

	[Fact]
	public void J53_ImportNeedsExistingFiles()
	{
		// The source is an existing temp file, but the target database does not exist, so both
		// overloads throw.
		var importer = new LumSearchXmlImporter { SourceFile = Path.GetTempFileName(), TargetFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dxb") };
		Assert.Throws<FileNotFoundException>(() => importer.ImportXml());
		Assert.Throws<FileNotFoundException>(() => importer.ImportXml(AttributeXml));
	}

	[Fact]
	public void J53_UldAccessoriesFromTheCatalogue()
	{
		var dba = new DBA(SampleCatalogue.Create());
		using var scope = new DbaConnectionScope(dba);
		var combination = Assert.Single(dba.GetAccessoryCombinationsFromSelectedLuminaire(1));
		var accessoryId = Assert.Single(dba.GetAccessoriesFromCombination(combination));
		var stored = new List<File>();
		// StoreFiles skips nulls, returns the ids and keeps the files in stored so they can go
		// into the container.
		List<int> StoreFiles(IEnumerable<File> files) { var ids = files.Where(f => f != null).Select(f => f.ID).ToList(); stored.AddRange(files.Where(f => f != null)); return ids; }

		// The spectrum callback maps each spectrum to its ID.
		var accessory = new ULDAccessory(dba.GetAccessory(accessoryId), StoreFiles, spectra => spectra.Select(s => s.ID).ToList());
		Assert.Equal("Linse", accessory.Name[1031]);
		Assert.Equal("Lens", accessory.Name[2057]);
		Assert.Equal(["First text", "Second text"], accessory.AdditionalTexts);
		Assert.Equal([45], accessory.PictureIds);
		Assert.Equal(46, accessory.SpectrumId);
		Assert.Equal(0.9, accessory.FluxCorrectionFactor);

		// The modification is found by luminaire, combination and accessory, and it references
		// driver 24.
		var modification = dba.GetModification(dba.GetModificationNodeId(1, combination, accessoryId));
		Assert.Equal(24, modification.ReferenceNodeId);
		var container = new ULDAccessoryContainer { Accessories = { accessory } };
		// The key is the list holding the combination id and the accessory id.
		container.Modifications.Add([combination, accessoryId], new ULDModification(modification, StoreFiles));
		container.Files.AddRange(stored.Select(f => new ULDAccessoryContainerFile { Id = f.ID, FileName = f.FileName, Content = f.BinaryContent }));

		// The JSON round trip must keep the list-keyed modification, its file id 48 and that
		// file's LDT content.
		var read = JsonConvert.DeserializeObject<ULDAccessoryContainer>(JsonConvert.SerializeObject(container));
		var pair = Assert.Single(read.Modifications);
		Assert.Equal([combination, accessoryId], pair.Key);
		Assert.Equal([48], pair.Value.FileIds);
		Assert.Equal(SampleCatalogue.Ldc, read.Files.Single(f => f.Id == 48).Content);
		Assert.Equal("Lens", read.Accessories.Single().Name[2057]);
	}
}
