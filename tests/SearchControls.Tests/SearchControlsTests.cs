/*
 * Exercises the search controls and the search-table support on a catalogue from
 * ControlsCatalogue. A NewDbSupporter builds the search table, and a SearchContainer is given that
 * table. The container holds text boxes, a range control, a numeric box and a list button. Each
 * selection raises SelectionChanged with the article ids that still match, and Reset clears them
 * all. A second test answers the build dialog through a WinForms timer, and a third checks how
 * result column names map to index pairs.
 */
using System.Windows.Forms;
using NewDatabaseSupport;
using SearchTableWorksEnums;
using Xunit;

namespace Landeno.Tests.SearchControls;

public class SearchControlsTests
{
	/// <summary>
	/// Pumps the message loop every 20 ms until the condition holds or 10 seconds pass. Work on
	/// this thread only runs while messages are pumped. On timeout it returns without failing, so
	/// the assertion after it reports the miss.
	/// </summary>
	static void WaitFor(Func<bool> condition)
	{
		var end = DateTime.Now.AddSeconds(10);
		while (!condition() && DateTime.Now < end)
		{
			Application.DoEvents();
			Thread.Sleep(20);
		}
	}

	[Fact]
	public void J57_ControlsFillFromTheSearchTableNarrowOnSelectionAndReset()
	{
		var (database, profile) = ControlsCatalogue.Create();
		using var support = new NewDbSupporter(database, "", profile);
		// The search table must build successfully before the container is given what
		// GetDataBaseSearchTable(0) returns.
		Assert.True(support.CheckAndBuildSearchTable(true, false));

		using var form = new Form();
		var container = new SearchContainer(support.GetDataBaseSearchTable(0)) { Dock = DockStyle.Fill };
		var type = new SearchBox(ProductParts.Luminaire, SearchCategories.LDProductType, CategoryType.Text);
		var name = new SearchBox(ProductParts.Luminaire, SearchCategories.CategoryMasterLight, CategoryType.Text) { Top = 30 };
		var length = new SearchControlRange { ProductPart = ProductParts.Geometry, Category = SearchCategories.Length, CategoryType = CategoryType.Numeric, Interval = 50, Top = 60 };
		var exactLength = new NumericSearchTextBox { ProductPart = ProductParts.Geometry, Category = SearchCategories.Length, Top = 90 };
		var spotlight = new SearchListButton(ProductParts.Luminaire, SearchCategories.CategoryMasterLight, CategoryType.Text) { Value = "spotlight", Top = 120 };
		container.Controls.AddRange(new Control[] { type, name, length, exactLength, spotlight });
		form.Controls.Add(container);
		form.Show();
		container.FillSearchBoxes(true);
		List<int> remaining = null;
		var changes = 0;
		// The handler is attached only after FillSearchBoxes, so changes counts just the
		// selections made below.
		container.SelectionChanged += (_, e) => { remaining = e.RemainingIds; changes++; };
		string[] Items(ComboBox box) => box.Items.Cast<string>().ToArray();

		// Each text box offers "*" first, then the distinct values of its category.
		Assert.Equal(new[] { "*", "Downlight", "Light 4", "Spotlight" }, Items(name));
		Assert.Equal(new[] { "*", "Indoor luminaire" }, Items(type));

		type.SelectedItem = "Indoor luminaire";
		// Choosing the type leaves articles 1 and 4, and the name box drops Spotlight, whose
		// article is not among them.
		Assert.Equal(new[] { 1, 4 }, remaining);
		Assert.Equal(new[] { "*", "Downlight", "Light 4" }, Items(name));

		// Typed into the range's "from" box: the search runs once the typing has paused.
		length.Controls["txtLower"].Text = "0,5";
		// The type selection was change 1, so change 2 is the range search.
		WaitFor(() => changes == 2);
		Assert.Equal(new[] { 4 }, remaining);

		container.Reset();
		// Reset raises SelectionChanged with no id list, restores the full name list and empties
		// the range text.
		Assert.Null(remaining);
		Assert.Equal(new[] { "*", "Downlight", "Light 4", "Spotlight" }, Items(name));
		Assert.Equal("", length.Controls["txtLower"].Text);

		// Text that is no number selects nothing and leaves the ids as they were.
		changes = 0;
		exactLength.Text = "long";
		Assert.Equal(0, changes);
		Assert.True(exactLength.IsSelected);
		// The box still counts as selected and keeps ids 1, 2 and 4 as its found ids.
		Assert.Equal(new[] { 1, 2, 4 }, exactLength.FoundIds.OrderBy(id => id));
		exactLength.Text = "0.6";
		Assert.Equal(new[] { 2 }, remaining);

		container.Reset();
		// The button's lowercase value "spotlight" still finds article 2, whose name is
		// "Spotlight".
		spotlight.PerformClick();
		Assert.Equal(new[] { 2 }, remaining);
	}

	[Fact]
	public void J57_SearchTableDialogRunsOnlyWhenNeededAndCancelGivesFalse()
	{
		var (database, profile) = ControlsCatalogue.Create(200);
		using var support = new NewDbSupporter(database, "", profile);
		// Cancel is pressed on the dialog while it builds the first time.
		var shown = 0;
		// Polls every 10 ms for the open BuildSearchTableScreen. On finding it, the timer stops
		// itself, counts the showing, counts any later showing through VisibleChanged, and clicks
		// the dialog's single button.
		using var timer = new System.Windows.Forms.Timer { Interval = 10, Enabled = true };
		timer.Tick += (_, _) =>
		{
			var dialog = Application.OpenForms.OfType<BuildSearchTableScreen>().SingleOrDefault();
			if (dialog == null) return;
			timer.Enabled = false;
			shown++;
			dialog.VisibleChanged += (_, _) => shown += dialog.Visible ? 1 : 0;
			dialog.Controls.OfType<Button>().Single().PerformClick();
		};

		// The cancelled first build returns false. The next call with the first flag off succeeds
		// without showing the dialog again, while the second flag set shows it a second time.
		Assert.False(support.CheckAndBuildSearchTable(true, false));
		Assert.True(support.CheckAndBuildSearchTable(false, false));
		Assert.Equal(1, shown);
		Assert.True(support.CheckAndBuildSearchTable(false, true));
		Assert.Equal(2, shown);

		// A corrupt profile gives no dialog, and so no table.
		using var corrupt = new NewDbSupporter(database, "", new byte[] { 1, 2, 3 });
		// Three arbitrary bytes as the profile give false without any dialog.
		Assert.False(corrupt.CheckAndBuildSearchTable(false, false));
	}

	[Fact]
	public void J57_ResultColumnsTakeLegacyAndCurrentNames()
	{
		// The name list is split at the separator. The legacy "Article_Name" and the current
		// "ProductText.ArticleName" give the same pair (0, 1), and an unknown name throws a plain
		// Exception.
		Assert.Equal(new[] { new KeyValuePair<int, int>(0, 1), new KeyValuePair<int, int>(4, 6), new KeyValuePair<int, int>(0, 1) },
			NewDbSupporter.ColumnsToEnumList("Article_Name;Lamp_Flux;ProductText.ArticleName", ";"));
		Assert.Throws<Exception>(() => NewDbSupporter.ColumnsToEnumList("Article_Name;Unknown", ";"));
	}
}
