using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Landeno.Catalogues.Update;
using Landeno.Catalogues.UpdateDetection;
using Caliburn.Micro;
using Landeno.Fennorix.Catalogue.Localisation;
using Landeno.Fennorix.Catalogue.Modules;
using Landeno.Fennorix.Catalogue.Notify;
using Landeno.Fennorix.Catalogue.Services;
using Landeno.Fennorix.Catalogue.Services.Diagram;
using Landeno.Fennorix.Catalogue.Services.History;
using Landeno.Fennorix.Catalogue.Services.Notify;
using Landeno.Fennorix.Catalogue.ViewModels;
using Landeno.Infrastructure.Logging.Impl;
using Ninject;
using Xunit;

namespace Landeno.Tests.CatalogueApp;

public class CatalogueAppTests : IDisposable
{
	/// <summary>
	/// xUnit creates a new instance for each test, so every test writes into a fresh, unique
	/// folder.
	/// </summary>
	private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
	private readonly EventAggregator _events = new EventAggregator();
	private readonly Notifications _notifications = new Notifications();

	/// <summary>
	/// A static constructor runs once, before the first instance is created, so the WPF runtime is
	/// in place for every test.
	/// </summary>
	static CatalogueAppTests() => WpfRuntime.WpfRuntime.Install();

	public CatalogueAppTests() => Directory.CreateDirectory(_folder);

	/// <summary>
	/// The recursive delete also removes the files that the export tests write.
	/// </summary>
	public void Dispose() => Directory.Delete(_folder, true);

	/// <summary>Records the messages the view models give the user.</summary>
	private sealed class Notifications : INotificationFactory
	{
		/// <summary>
		/// Collects both Warn and Error texts. All other members return null, so code under test
		/// that uses a returned message or selector would get null.
		/// </summary>
		public readonly List<string> Warnings = new List<string>();
		public IInfoMessage Info(string message) => null;
		public IInfoMessage Info(string message, string title) => null;
		public IWarningMessage Warn(string message) => Warn(message, null);
		public IWarningMessage Warn(string message, string title) { Warnings.Add(message); return null; }
		public IErrorMessage Error(string message) => Error(message, null);
		public IErrorMessage Error(string message, string title) { Warnings.Add(message); return null; }
		public IQuestionMessage Question(string message) => null;
		public IQuestionMessage Question(string message, string title) => null;
		public IFolderSelector Folder() => null;
		public IFolderSelector Folder(string initial) => null;
		public ISingleFileSelector SingleFile() => null;
		public ISingleFileSelector SingleFile(string initial) => null;
		public IMultipleFileSelector MultipleFile() => null;
		public IMultipleFileSelector MultipleFile(string initial) => null;
		public IPhotometryBrowser PhotometryBrowser() => null;
	}

	/// <summary>
	/// Reads the search-table profile embedded in the assembly that defines Kernel. If the resource
	/// name is not found, GetManifestResourceStream returns null and CopyTo throws.
	/// </summary>
	private static byte[] Profile()
	{
		using var stream = typeof(Kernel).Assembly.GetManifestResourceStream("Landeno.Fennorix.Catalogue.Properties.SearchTableProfile.stp");
		using var bytes = new MemoryStream();
		stream.CopyTo(bytes);
		return bytes.ToArray();
	}

	private static void Load(IDatabaseAccessService database, string path)
	{
		using var parsed = new ManualResetEventSlim();
		// The handler is attached before the path is set and the generator started, so a fast
		// parse cannot signal before anyone listens.
		database.SearchTableParsed += parsed.Set;
		database.PathToDatabase = path;
		database.RunStructureGenerator(Profile());
		// Fails the test if parsing does not finish within 60 seconds.
		Assert.True(parsed.Wait(TimeSpan.FromSeconds(60)));
	}

	private static DatabaseAccessService Catalogue()
	{
		var path = SampleCatalogue.Create();
		SampleCatalogue.FillSearchTable(path);
		var database = new DatabaseAccessService(new ConsoleLoggerFactory());
		Load(database, path);
		return database;
	}

	private ProductFamilyViewModel Family(IDatabaseAccessService database) =>
		new ProductFamilyViewModel(database, _notifications, new RalnerenService(), new ConsoleLoggerFactory());

	[Fact]
	public void J59_KernelResolvesTheShellGraph_AndTheSearchTableIsBuiltFromTheProgramsProfile_ForTheTechnicalSearchAndUldExport()
	{
		// The kernel's own database service is loaded, so the shell view models resolved below see
		// the sample data.
		var kernel = Kernel.GetInstance();
		var database = kernel.Get<IDatabaseAccessService>();
		Load(database, SampleCatalogue.Create());

		// Repeated resolutions must return the same instance for the database, event aggregator
		// and update service.
		Assert.Same(database, kernel.Get<IDatabaseAccessService>());
		Assert.Same(kernel.Get<IEventAggregator>(), kernel.Get<IEventAggregator>());
		Assert.Same(kernel.Get<UpdateService>(), kernel.Get<UpdateService>());
		Assert.IsType<WindowNotificationFactory>(kernel.Get<INotificationFactory>());
		Assert.IsType<WindowManager>(kernel.Get<IWindowManager>());
		var shell = kernel.Get<ShellViewModel>();
		// The shell holds six view models, opens on picture search, and has technical search as
		// its last entry.
		Assert.Equal(6, shell.ViewModels.Count);
		Assert.IsType<PictureSearchViewModel>(shell.CurrentViewModel);
		var search = (TechnicalSearchViewModel)shell.ViewModels.Last().ViewModel;
		Assert.Equal(new[] { "Downlight", "Floodlight" }, search.Articles.Select(a => a.Name));
		Assert.Equal(new[] { "DL-1", "DL-2" }, search.Articles.Select(a => a.Number));

		// ExportUld writes into the current directory, which is process-wide state, so it is
		// pointed at the test folder and restored in finally even if the export throws.
		var current = Environment.CurrentDirectory;
		Environment.CurrentDirectory = _folder;
		try { search.ExportUld(); }
		finally { Environment.CurrentDirectory = current; }
		// Only the first four bytes of the written file are compared with a fixed signature.
		Assert.Equal(new byte[] { 0xD0, 0xCF, 0x11, 0xE0 }, System.IO.File.ReadAllBytes(Path.Combine(_folder, "DL-1.uld")).Take(4));
	}

	[Fact]
	public void J59_PictureSearchShowsThePopularFamiliesAndTheApplicationsOfACategory()
	{
		var database = Catalogue();
		var groups = new ProductGroupViewModel(database, _events);
		var picture = new PictureSearchViewModel(groups, Family(database), _events);
		Assert.Equal(new[] { "Alpha" }, groups.ProductGroups.Select(g => g.Name));

		picture.ShowOnlyOutdoor();
		Assert.Equal(new[] { "Facade" }, groups.ProductGroups.Select(g => g.Name));
		// Breadcrumbs record the path taken: home, then the outdoor category.
		Assert.Equal(new[] { Translation.HomeText, Translation.OutdoorText }, picture.Breadcrumbs.Select(b => b.DisplayName));

		picture.ShowOnlySpotAndDownlights();
		var office = Assert.Single(groups.ProductGroups);
		Assert.Equal("Office", office.Name);
		// The Office group is shown with its badge.
		Assert.True(office.ShowBadge);
		Assert.Same(groups, picture.ActiveViewModel);
	}

	[Fact]
	public void J59_ProductGroupLeadsToItsFamiliesAndAFamilyToItsArticlesAndDetails()
	{
		var database = Catalogue();
		var groups = new ProductGroupViewModel(database, _events);
		var picture = new PictureSearchViewModel(groups, Family(database), _events);
		picture.ShowOnlyInterior();

		// Selecting the single top-level group replaces the list with its child Alpha; selecting
		// Alpha then opens the family view.
		groups.SelectProductGroup(groups.ProductGroups.Single());
		var alpha = Assert.Single(groups.ProductGroups);
		Assert.Equal("Alpha", alpha.Name);
		groups.SelectProductGroup(alpha);

		var family = Assert.IsType<ProductFamilyViewModel>(picture.ActiveViewModel);
		Assert.Equal(new[] { Translation.HomeText, Translation.IndoorText, "Office", "Alpha" }, picture.Breadcrumbs.Select(b => b.DisplayName));
		Assert.Equal("DL-1", family.Articles.Single().Number);
		Assert.Equal("Recessed", family.ArticleTechnicalDetails[Translation.MountingTypeText]);
		Assert.Equal("IK06", family.ArticleTechnicalDetails[Translation.IKRatingText]);
		Assert.Equal("80", family.ArticleTechnicalDetails[Translation.ColorRenderingIndexText]);
		Assert.Equal("10W", family.ArticleTechnicalDetails[Translation.LampPowerText]);
		Assert.Equal("DALI", family.ArticleTechnicalDetails[Translation.DimmingText]);
		Assert.Equal("IP44", family.ArticleTechnicalDetails[Translation.ProtectionClassText]);
		// Technical details with no value for an article are left out of the dictionary rather
		// than stored as empty.
		Assert.False(family.ArticleTechnicalDetails.ContainsKey(Translation.AssortmentText));
		Assert.Equal(new[] { 60, 0, 0, 0 }, family.AdditionalPictures);
		Assert.True(family.CanExportPhotometry);
		Assert.True(family.CanOpenPdfDatasheet);
	}

	[Fact]
	public void J59_TechnicalSearchFiltersNarrowTheArticlesAndResetBringsThemBack()
	{
		var database = Catalogue();
		var picture = new PictureSearchViewModel(new ProductGroupViewModel(database, _events), Family(database), _events);
		var search = new TechnicalSearchViewModel(_events, new RalnerenService(), database);
		// Each filter list starts with its translated caption as a placeholder, followed by the
		// values found in the catalogue.
		Assert.Equal(new[] { Translation.MountingTypeText, "Recessed", "Surface" }, search.MountingTypes);
		Assert.Equal(new[] { Translation.ColorTemperatureText, "3000K", "4000K" }, search.ColorTemperatures);
		Assert.Equal("DALI", search.Articles.First().Ljusreglering);

		search.SelectedMountingType = "Surface";
		Assert.Equal("DL-2", search.Articles.Single().Number);
		// Choosing a mounting type also narrows this list to the values that remain.
		Assert.Equal(new[] { Translation.MountingTypeText, "Surface" }, search.MountingTypes);

		search.ProductFamilyTextInput = "ALP";
		search.StartSearch();
		// "ALP" combined with the Surface filter matches no article.
		Assert.Empty(search.Articles);

		search.Reset();
		Assert.Equal(2, search.Articles.Count);
		// Reset restores the full article list and puts every selection back on its placeholder.
		Assert.Equal(Translation.MountingTypeText, search.SelectedMountingType);

		search.SelectedColorTemperature = "4000K";
		// The request reaches the picture search only through the shared event aggregator, which
		// is why both view models are built on _events.
		search.ShowOnArticlePage();
		var family = Assert.IsType<ProductFamilyViewModel>(picture.ActiveViewModel);
		Assert.Equal("DL-2", family.SelectedArticle.Number);
		Assert.Equal(new[] { Translation.HomeText, Translation.TechnicalSearch, "Beta" }, picture.Breadcrumbs.Select(b => b.DisplayName));
	}

	[Fact]
	public void J59_SendToRalneren_WritesTheLuminaireAsUld()
	{
		var database = Catalogue();
		// The test expects the file under this variable's folder.
		Environment.SetEnvironmentVariable("RALNEREN_PROJECT", Path.Combine(_folder, "project"));
		var family = Family(database);
		family.LoadProductFamily(database.Groups["Group1"].Elements[101]);
		family.SendArticleToRalneren();

		Assert.Equal(new byte[] { 0xD0, 0xCF, 0x11, 0xE0 }, System.IO.File.ReadAllBytes(Path.Combine(_folder, "project", "Downlight.uld")).Take(4));
	}

	[Fact]
	public void J59_PhotometryExportWritesTheArticlesLdtToTheChosenFolder()
	{
		var database = Catalogue();
		var family = Family(database);
		family.LoadProductFamily(database.Groups["Group1"].Elements[101]);
		// ExportPhotometry shows a modal folder browser. A WinForms timer ticks on the thread
		// whose message loop the dialog runs, so every 100 ms it looks for the visible browser,
		// stops itself, fills in the path and presses OK. Without it the modal call would block
		// the test.
		using var timer = new System.Windows.Forms.Timer { Interval = 100 };
		timer.Tick += (_, _) =>
		{
			var browser = Application.OpenForms.OfType<PhotometryExport.PhotometricFolderBrowser>().FirstOrDefault(f => f.Visible);
			if (browser == null) return;
			timer.Stop();
			browser.Controls.Find("tbPath", true)[0].Text = _folder;
			((Button)browser.Controls.Find("btnOK", true)[0]).PerformClick();
		};
		timer.Start();

		family.ExportPhotometry(null);

		var ldt = Assert.Single(Directory.GetFiles(_folder, "*.ldt"));
		// The file name starts with the product name, article number, flux and colour temperature.
		Assert.StartsWith("Downlight_DL-1_1000lm_3000K_", Path.GetFileName(ldt));
		Assert.Empty(_notifications.Warnings);
	}

	[Fact]
	public void J59_EnergyLabelExportWritesTheLabel_AndThePdfEndsAtTheLicenceRefusal()
	{
		var database = Catalogue();
		// Only SVG is requested at first, so a single file is written and nothing is reported.
		var label = new EnergyLabelExportViewModel(database, _notifications) { Article = database.Articles[1], ExportPath = _folder, ExportAsPdf = false, ExportAsSvg = true };
		label.SaveLabel();
		Assert.Contains("<svg", System.IO.File.ReadAllText(Path.Combine(_folder, "INGE_DL-1_Downlight.svg")));
		Assert.Empty(_notifications.Warnings);

		label.ExportAsPdf = true;
		label.SaveLabel();
		// Adding PDF yields exactly one reported message and no PDF file.
		Assert.Single(_notifications.Warnings);
		Assert.False(System.IO.File.Exists(Path.Combine(_folder, "INGE_DL-1_Downlight.pdf")));
	}

	[Fact]
	public void J59_UpdateButtonFindsANewerCatalogueProgramOnTheUpdateServer()
	{
		// Binding to port 0 lets the operating system choose a free port. The probe is stopped at
		// once so HttpListener can take that port; another process could claim it in between.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		var uri = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		using var server = new HttpListener { Prefixes = { uri } };
		server.Start();
		// When the listener stops, GetContext throws and the thread returns; as a background
		// thread it also does not keep the process alive.
		new Thread(() =>
		{
			while (server.IsListening)
			{
				HttpListenerContext context;
				try { context = server.GetContext(); }
				catch (Exception) { return; }
				// Only the update-information path built from OpkName returns the serialized
				// release with version 2.1; any other path gets 404.
				if (context.Request.Url.AbsolutePath == "/" + Configuration.OpkName + "/CatalogueUpdateInformation.bin")
					new BinaryFormatter().Serialize(context.Response.OutputStream, new CatalogueUpdateReleaseInformation { Version = "2.1" });
				else
					context.Response.StatusCode = 404;
				context.Response.Close();
			}
		}) { IsBackground = true }.Start();
		// UpdateServerUri is static, so it is saved and restored in finally to avoid leaking into
		// other tests.
		var saved = UpdateDetector.UpdateServerUri;
		UpdateDetector.UpdateServerUri = uri;
		// Catalogue version 2.0 is older than the served 2.1, so UpdateFound is expected within 30
		// seconds.
		using var service = new UpdateService(new DatabaseAccessService(new ConsoleLoggerFactory())) { CatalogueVersion = "2.0" };
		using var found = new ManualResetEventSlim();
		service.UpdateFound += _ => found.Set();
		try
		{
			service.StartUpdater();
			Assert.True(found.Wait(TimeSpan.FromSeconds(30)));
		}
		finally
		{
			UpdateDetector.UpdateServerUri = saved;
		}

		Assert.Equal(UpdateType.Catalogue, service.UpdateType);
	}

	[Fact]
	public void J59_PolarCurveOfAnLdcIsASquareBitmapOfTheAskedSize()
	{
		var bitmap = new PolarLightDistCurveService().AsRenderedGraphic(SampleCatalogue.Ldt, 120);

		// The BMP header starts with "BM" and stores the width at byte 18 and the height at byte
		// 22; a negative height means rows are stored top-down, hence Abs.
		Assert.Equal("BM", System.Text.Encoding.ASCII.GetString(bitmap, 0, 2));
		Assert.Equal(120, BitConverter.ToInt32(bitmap, 18));
		Assert.Equal(120, Math.Abs(BitConverter.ToInt32(bitmap, 22)));
	}

	/// <summary>
	/// An empty IUndoable used only as a distinguishable history entry.
	/// </summary>
	private sealed class State : IUndoable
	{
	}

	[Fact]
	public void J59_UndoAndRedoWalkTheHistoryBothWays()
	{
		var (a, b, c) = (new State(), new State(), new State());
		var history = new Chronicles(new ObjectCacheHolder());
		history.AddItem(a);
		history.AddItem(b);
		history.AddItem(c);

		// After a, b and c the current item is c. Undo steps to b and Redo returns to c, where
		// nothing is left to redo.
		history.Undo();
		Assert.Same(b, history.CurrentItem);
		history.Redo();
		Assert.Same(c, history.CurrentItem);
		Assert.False(history.CanRedo());
		history.Undo();
		history.Undo();
		Assert.Same(a, history.CurrentItem);
		Assert.False(history.CanUndo());
		// Undoing past the first item throws HistoryException instead of staying put, and Redo
		// still works afterwards.
		Assert.Throws<HistoryException>(() => history.Undo());
		history.Redo();
		Assert.Same(b, history.CurrentItem);
	}
}
