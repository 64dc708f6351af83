/*
 * Builds a throwaway catalogue database for tests and returns its path; a second call can then add
 * search-table rows to that same file. `Create` makes the database from the template, writes a
 * status row, two luminaire trees and one picture, and closes the connection. `FillSearchTable`
 * must run afterwards on the returned path, because it opens the existing file and only inserts
 * rows. Every statement goes through `Sql`, which binds the values positionally to the `?`
 * markers.
 */
using System.Data.OleDb;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Text;
using Landeno.Data.OleDatabases;
using Structure;
using StructureEnums;

namespace Landeno.Tests.CatalogueApp;

/// <summary>
/// A catalogue database made from the schema: luminaires 1 (Downlight DL-1) and 50 (Floodlight
/// DL-2), each a housing with a LEO whose light distribution is <see cref="Ldt"/>, an LED lamp on a
/// driver, and the picture 60. <see cref="FillSearchTable"/> adds the search table the catalogue
/// program reads (base language): families Alpha and Beta (group 1), the popular group (3),
/// dimming (4), applications Office and Facade (6), the sort-number group (9).
/// </summary>
internal static class SampleCatalogue
{
	/// <summary>
	/// The text lines are joined with CRLF and end with one more CRLF. After the header fields come
	/// ten copies of 0.5, then 24 C angles (0, 15 … 345), 13 gamma angles (0, 15 … 180) and 13
	/// intensities. Read against those gammas, the intensities fall from 320 at 0° to 0 from 105°
	/// onward.
	/// </summary>
	public static readonly byte[] Ldt = Encoding.ASCII.GetBytes(string.Join("\r\n",
		new[] { "Landeno", "1", "1", "24", "15", "13", "15", "R-1", "Downlight", "DL-1", "dl1.ldt", "2026-01-01", "200", "0", "100", "150", "0", "0", "0", "0", "0",
			"100", "80", "1", "0", "1", "1", "LED 1000", "1000", "3000", "80", "12" }
			.Concat(Enumerable.Repeat("0.5", 10))
			.Concat(Enumerable.Range(0, 24).Select(c => (c * 15).ToString(CultureInfo.InvariantCulture)))
			.Concat(Enumerable.Range(0, 13).Select(g => (g * 15).ToString(CultureInfo.InvariantCulture)))
			.Concat(new[] { 320, 310, 280, 230, 160, 80, 20, 0, 0, 0, 0, 0, 0 }.Select(i => i.ToString(CultureInfo.InvariantCulture)))) + "\r\n");

	public static string Create()
	{
		// A new GUID folder under the temp path means parallel or repeated runs never share a
		// file.
		var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "Catalogue.dxb");
		// The GUID folder does not exist yet and must be created before the template can be copied
		// into it.
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		DBA.CreateDatabaseFromTemplate(path);
		var dba = new DBA(path);
		dba.OpenDBConnection();
		// A parent of 0 makes the node a root with no `NodeList` link. Otherwise its `SortNo` is
		// the child's own id, so siblings sort by id.
		void Node(int id, NodeTypes type, int subType, string name, int parent)
		{
			Sql(dba, "INSERT INTO Node (Id, NodeTypeID, NodeSubTypeID, InternalName, Status, DialDefined) VALUES (?, ?, ?, ?, 0, 1)", id, (int)type, subType, name);
			if (parent != 0) Sql(dba, "INSERT INTO NodeList (ParentID, ChildID, SortNo) VALUES (?, ?, ?)", parent, id, id);
		}
		// The row ID is `node * 10 + (int)type`, so node 50 gets 500 plus the type value. Lamp
		// node 54 gets 540 plus the type value.
		void Text(int node, LanguageDependentInfoTypes type, string content) =>
			Sql(dba, "INSERT INTO LanguageDependentInfo (ID, NodeID, LanguageDependentInfoTypeID, LanguageID, Content, DialDefined) VALUES (?, ?, ?, 0, ?, 1)", node * 10 + (int)type, node, (int)type, content);
		// The same id is used for the file's node, its `FileContent` row and its `FileName` row.
		// The `FileName` row points to the content through `FileContentID = id`.
		void File(int id, int subType, string name, int category, byte[] content, int parent)
		{
			Node(id, NodeTypes.File, subType, name, parent);
			Sql(dba, "INSERT INTO FileContent (ID, FileCategory, Content) VALUES (?, ?, ?)", id, category, content);
			Sql(dba, "INSERT INTO FileName (ID, Label, FileContentID, NodeID, LanguageID) VALUES (?, ?, ?, ?, 0)", id, name, id, id);
		}
		// Uses the six ids id to id+5: the root, the housing, the LEO under the housing, and under
		// the LEO the LDT file, the lamp and the driver. Luminaire 1 therefore takes 1–6 and
		// luminaire 50 takes 50–55, and picture 60 lies outside both ranges.
		void Luminaire(int id, string name, string number, string cct, string cri)
		{
			Node(id, NodeTypes.Luminaire, 0, number, 0);
			Sql(dba, "INSERT INTO Luminaire (NodeID, Manufacturer, Ean, InternalIdentifier, LumDistType, ProductTypeID, ArticleInfoID) VALUES (?, 'Landeno', '4000000000017', ?, 2, 5, 0)", id, number.ToLower());
			Text(id, LanguageDependentInfoTypes.Name, name);
			Text(id, LanguageDependentInfoTypes.CatalogNumber, number);
			Node(id + 1, NodeTypes.Geometry, 0, "Housing", id);
			Sql(dba, "INSERT INTO Geometry (NodeID, SizeX, SizeY, SizeZ, Shape2D, Shape3D) VALUES (?, 0.2, 0.2, 0.1, 1, 2)", id + 1);
			Node(id + 2, NodeTypes.Geometry, (int)NodeSubTypes.PhotometricGeometry, "LEO", id + 1);
			Sql(dba, "INSERT INTO Geometry (NodeID, SizeX, SizeY, SizeZ, Shape2D, Shape3D, LumDistType, LDCRotation, HeightC0, HeightC90, HeightC180, HeightC270) VALUES (?, 0.15, 0.15, 0, 1, 0, 1, 0, 0, 0, 0, 0)", id + 2);
			// The file is named from the lower-cased catalogue number, for example "dl-1.ldt" for
			// "DL-1", and it holds the shared `Ldt` bytes.
			File(id + 3, 28, number.ToLower() + ".ldt", 2, Ldt, id + 2);
			Node(id + 4, NodeTypes.Geometry, (int)NodeSubTypes.BasicLamp, "LED 1000", id + 2);
			Text(id + 4, LanguageDependentInfoTypes.Name, "LED 1000");
			// `cct` and `cri` are strings, so `Sql` binds them as `VarWChar` even though the
			// columns hold numbers.
			Sql(dba, "INSERT INTO Lamp (NodeID, LampTypeID, Flux, Power, ColorTemperature, ColorIndex, IsAbsolutePhotometry, CorrectionFactor) VALUES (?, 1, 1000, 10, ?, ?, 0, 1)", id + 4, cct, cri);
			Node(id + 5, NodeTypes.Equipment, (int)NodeSubTypes.Equipment, "Driver", id + 2);
			Sql(dba, "INSERT INTO Equipment (NodeID, NoLamps, TotalLoad, LampCanOverridePhotometry) VALUES (?, 1, 12, 0)", id + 5);
		}

		// The structure-version row is written before any catalogue data.
		Sql(dba, "INSERT INTO _DatabaseStatus ([Property], [Value]) VALUES ('DBStructure', '2.1')");
		Luminaire(1, "Downlight", "DL-1", "3000", "80");
		Luminaire(50, "Floodlight", "DL-2", "4000", "70");
		// An 8×8 blank bitmap encoded as PNG becomes file node 60. It has no parent and is the
		// picture that the search rows refer to.
		using (var bitmap = new Bitmap(8, 8))
		using (var png = new MemoryStream())
		{
			bitmap.Save(png, ImageFormat.Png);
			File(60, 18, "picture.png", 1, png.ToArray(), 0);
		}
		// The connection is closed before the path is returned, so callers can reopen the file.
		dba.CloseDBConnection();
		return path;
	}

	/// <summary>Rows of the search table in the base language: article, product part, category, value, owner id.</summary>
	public static void FillSearchTable(string path)
	{
		// Each entry is one search-table row: article, product part, category, value and owner id.
		var rows = new List<object[]>();
		// The values alternate category then value and must come in pairs. An odd count reads past
		// the end and throws `IndexOutOfRangeException`. A category given twice, such as
		// Application, yields two rows.
		void Add(int article, string part, int id, params string[] categoriesAndValues)
		{
			for (var i = 0; i < categoriesAndValues.Length; i += 2)
				rows.Add(new object[] { article, part, categoriesAndValues[i], categoriesAndValues[i + 1], id });
		}

		// "60" is the picture node and "4" is the LDT file node id+3 of luminaire 1. The owner id
		// 1 is the luminaire root.
		Add(1, "Luminaire", 1, "Names", "Downlight", "Numbers", "DL-1", "LuminairePicture", "60", "Ldc", "4", "DescriptionText", "Recessed downlight",
			"DCMountingType", "Recessed", "DCProtection", "IP44", "DCLightDistribution", "Direct", "IkRating", "IK06", "TotalFlux", "1000", "Flux", "1000",
			"Power", "12", "Application", "Indoor", "Application", "Spot and downlight", "IntegratedSensors", "Motion", "AdditionalText1", "http://datasheets.example/dl-1",
			"AdditionalPicture1", "60", "EnergyLabelLedClass", "LED", "EnergyLabelSoldWithBulb", "A+");
		// Owner 5 is the lamp node id+4 of luminaire 1.
		Add(1, "Lamp", 5, "Names", "LED 1000", "Flux", "1000", "Power", "10", "ColourTemperature", "3000", "ColorIndex", "80", "DCLampType", "LED");
		Add(1, "Group1", 101, "GroupNames", "Alpha", "SortNo", "1");
		Add(1, "Group3", 301, "GroupNames", "Popular", "SortNo", "2");
		Add(1, "Group4", 401, "GroupNames", "DALI");
		Add(1, "Group6", 601, "GroupNames", "Office", "SortNo", "1");
		Add(1, "Group9", 901, "GroupNames", "Standard", "SortNo", "0");
		// "53" is the LDT file node 50+3, and the lamp row below uses owner 54 (50+4).
		Add(50, "Luminaire", 50, "Names", "Floodlight", "Numbers", "DL-2", "LuminairePicture", "60", "Ldc", "53", "DCMountingType", "Surface",
			"DCProtection", "IP65", "DCLightDistribution", "Wide", "IkRating", "IK08", "TotalFlux", "1000", "Power", "12", "Application", "Outdoor");
		Add(50, "Lamp", 54, "Names", "LED 1000", "Flux", "1000", "Power", "10", "ColourTemperature", "4000", "ColorIndex", "70", "DCLampType", "LED");
		Add(50, "Group1", 102, "GroupNames", "Beta", "SortNo", "2");
		Add(50, "Group6", 602, "GroupNames", "Facade", "SortNo", "2");
		// Group 9 uses owner 901 for both articles, so both share one sort-number group.
		Add(50, "Group9", 901, "GroupNames", "Standard", "SortNo", "0");

		var dba = new DBA(path);
		dba.OpenDBConnection();
		foreach (var row in rows)
			Sql(dba, "INSERT INTO SearchTable (ArticleNodeId, LanguageId, ProductPart, Category, [Value], ParentId) VALUES (?, 0, ?, ?, ?, ?)", row);
		dba.CloseDBConnection();
	}

	/// <summary>
	/// Parameters are named p0, p1 … in order, because OLE DB matches `?` markers by position, not
	/// by name. An `int` maps to `Integer`, a `byte[]` to `LongVarBinary`, and anything else to
	/// `VarWChar`.
	/// </summary>
	private static void Sql(DBA dba, string sql, params object[] values)
	{
		var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
		for (var i = 0; i < values.Length; i++)
			parameters.Add(new OleDatabaseCommandParameter("p" + i, values[i] switch { int => OleDbType.Integer, byte[] => OleDbType.LongVarBinary, _ => OleDbType.VarWChar }, values[i]));
		dba.ExecuteDBNonQuery(sql, parameters);
	}
}
