/*
 * Builds a small demo catalogue and its search table, then lays out text, range, numeric and
 * list-button search controls inside a SearchContainer. Whenever the selection changes, the result
 * label shows how many articles remain and their ids, and a button resets every control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Landeno.Tests.SearchControls;
using NewDatabaseSupport;
using SearchTableWorksEnums;

namespace Landeno.Examples.SearchControls;

/// <summary>
/// Makes a sample catalogue database from the schema (a few luminaires with names, product types
/// and housing lengths), builds its search table through NewDbSupporter's dialog and shows the
/// search controls filled from it; the label lists the articles that remain.
/// Usage: SearchControlsExample.exe
/// </summary>
public static class Program
{
	[STAThread]
	public static void Main()
	{
		Application.EnableVisualStyles();
		var (database, profile) = ControlsCatalogue.Create(3);
		using var support = new NewDbSupporter(database, "", profile);
		// If the search table is not checked and built, the program exits without showing a
		// window.
		if (!support.CheckAndBuildSearchTable(true, false))
			return;

		var form = new Form { Text = "Search controls: " + database, ClientSize = new Size(500, 250) };
		// The container gets the first search table of the database.
		var container = new SearchContainer(support.GetDataBaseSearchTable(0)) { Dock = DockStyle.Fill };
		var result = new Label { Left = 10, Top = 190, Width = 420, Height = 40 };
		// Adds the caption label straight to the container at x 10, moves the control to x 100 and
		// widens it to at least 200 pixels, then returns it for AddRange; for example, the range
		// control keeps its 390 while a narrower SearchBox becomes 200.
		Control Labelled(string text, Control control, int top)
		{
			container.Controls.Add(new Label { Text = text, Left = 10, Top = top + 3, Width = 90 });
			control.Left = 100;
			control.Top = top;
			control.Width = Math.Max(control.Width, 200);
			return control;
		}
		container.Controls.AddRange(new[]
		{
			Labelled("Name", new SearchBox(ProductParts.Luminaire, SearchCategories.CategoryMasterLight, CategoryType.Text), 10),
			Labelled("Product type", new SearchBox(ProductParts.Luminaire, SearchCategories.LDProductType, CategoryType.Text), 40),
			Labelled("Length", new SearchControlRange { ProductPart = ProductParts.Geometry, Category = SearchCategories.Length, CategoryType = CategoryType.Numeric, TextUnit = "m", Width = 390 }, 70),
			Labelled("Exact length", new NumericSearchTextBox { ProductPart = ProductParts.Geometry, Category = SearchCategories.Length, UseSearchTableAutocomplete = true }, 100),
			Labelled("", new SearchListButton(ProductParts.Luminaire, SearchCategories.CategoryMasterLight, CategoryType.Text) { Text = "Spotlight", Value = "Spotlight" }, 130),
			result,
		});
		var reset = new Button { Text = "Reset", Left = 320, Top = 130 };
		reset.Click += (_, _) => container.Reset();
		container.Controls.Add(reset);
		// A null RemainingIds means no search restricts the result, so all articles are reported.
		container.SelectionChanged += (_, e) => result.Text = e.RemainingIds == null
			? "All articles"
			: e.RemainingIds.Count + " article(s): " + string.Join(", ", e.RemainingIds);
		form.Controls.Add(container);
		// The boxes are filled only once the form loads, after every control has been added to the
		// container.
		form.Load += (_, _) => container.FillSearchBoxes(true);
		Application.Run(form);
	}
}
