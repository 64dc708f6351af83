/*
 * Creates a catalogue database at a new temporary path and fills it over one DBA connection. Node
 * writes a node and links it to its parent, Text writes a language-dependent text, and FileNode
 * writes a file node whose content and name rows share its id. Together these rows form the node
 * trees that the structure tests read back as articles, photometry, features and accessories. Ldc
 * holds the LDT bytes loaded from the Data folder of the test output.
 */
using System.Data.OleDb;
using Landeno.Data.OleDatabases;
using Structure;
using StructureEnums;

namespace Landeno.Tests.Structure;

/// <summary>
/// A catalogue database made from the schema: luminaire 1 (texts in German and English, files, an
/// application, a geometry with a LEO lit by a lamp and an equipment, an accessory with a
/// modification) and the incomplete luminaire 30 (a LEO without LDC, a lamp without flux).
/// </summary>
internal static class SampleCatalogue
{
	/// <summary>A relative C0-C180 LDT: planes C0 100, C90 60, C180 20 cd/klm at gamma 0 to 180 in 45° steps, LOR 75.4 %.</summary>
	public static readonly byte[] Ldc = System.IO.File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "c0c180.ldt"));

	/// <summary>
	/// Unlike the search table copy, byte arrays are sent as LongVarBinary and null becomes
	/// DBNull.Value. Doubles still go as VarWChar.
	/// </summary>
	public static OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> Parameters(params object[] values)
	{
		var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
		for (var i = 0; i < values.Length; i++)
			parameters.Add(new OleDatabaseCommandParameter("p" + i, values[i] switch { int => OleDbType.Integer, byte[] => OleDbType.LongVarBinary, _ => OleDbType.VarWChar }, values[i] ?? DBNull.Value));
		return parameters;
	}

	public static string Create()
	{
		// The database file sits directly in the temp directory under a unique name.
		var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dxb");
		DBA.CreateDatabaseFromTemplate(path);
		var dba = new DBA(path);
		dba.OpenDBConnection();
		void Sql(string sql, params object[] values) => dba.ExecuteDBNonQuery(sql, Parameters(values));
		void Node(int id, NodeTypes type, int subType, string name, int parent, int status = 0)
		{
			Sql("INSERT INTO Node (Id, NodeTypeID, NodeSubTypeID, InternalName, Status, DialDefined) VALUES (?, ?, ?, ?, ?, 1)", id, (int)type, subType, name, status);
			// A parent of 0 marks a root luminaire with no NodeList row. The child's own id serves
			// as its sort number, so siblings keep their creation order.
			if (parent != 0) Sql("INSERT INTO NodeList (ParentID, ChildID, SortNo) VALUES (?, ?, ?)", parent, id, id);
		}
		void Text(int id, int node, int type, int lang, string content) =>
			Sql("INSERT INTO LanguageDependentInfo (ID, NodeID, LanguageDependentInfoTypeID, LanguageID, Content, DialDefined) VALUES (?, ?, ?, ?, ?, 1)", id, node, type, lang, content);
		void FileNode(int id, int parent, int subType, int category, string name, int lang, byte[] content, string internalName = null)
		{
			// internalName lets the two PDFs share the internal name LUMsearchPDF1 while each
			// keeps its own file name.
			Node(id, NodeTypes.File, subType, internalName ?? name, parent);
			Sql("INSERT INTO FileContent (ID, FileCategory, Content) VALUES (?, ?, ?)", id, category, content);
			Sql("INSERT INTO FileName (ID, Label, FileContentID, NodeID, LanguageID) VALUES (?, ?, ?, ?, ?)", id, name, id, id, lang);
		}

		// The structure version 2.1 is what the first test reads back through GetDatabaseStatus.
		Sql("INSERT INTO _DatabaseStatus ([Property], [Value]) VALUES ('DBStructure', '2.1')");
		Node(1, NodeTypes.Luminaire, 0, "DL-1", 0);
		Sql("INSERT INTO Luminaire (NodeID, Manufacturer, Ean, InternalIdentifier, LumDistType) VALUES (1, 'Landeno', '4000000000017', 'dl1', 2)");
		Text(1, 1, 0, 0, "Downlight");
		Text(1, 1, 0, 1031, "Einbauleuchte");
		Text(2, 1, 1, 0, "DL-1");
		Text(3, 1, 38, 0, "https://landeno.example/en/dl1");
		Text(3, 1, 38, 1031, "https://landeno.example/de/dl1");
		FileNode(10, 1, 18, 1, "dl1.png", 0, [1, 2, 3]);
		FileNode(11, 1, 61, 3, "dl1_de.pdf", 1031, [4], "LUMsearchPDF1");
		FileNode(12, 1, 61, 3, "dl1_en.pdf", 2057, [5], "LUMsearchPDF1");
		FileNode(13, 1, 60, 1, "dl1_room.jpg", 0, [6]);
		FileNode(14, 1, 62, 1, "dl1_sketch.png", 0, [7]);
		// The luminaire carries the LDT as its own file node, besides the copy under the LEO.
		FileNode(15, 1, 28, 2, "dl1.ldt", 0, Ldc);
		Node(16, NodeTypes.Application, 0, "Office", 1);
		Text(16, 16, 0, 0, "Office");
		Text(16, 16, 0, 1031, "Buero");
		Text(17, 16, 2, 0, "Open plan offices");
		FileNode(18, 16, 18, 1, "office.jpg", 0, [8]);
		Node(20, NodeTypes.Geometry, 0, "Housing", 1);
		Sql("INSERT INTO Geometry (NodeID, SizeX, SizeY, SizeZ, Shape2D, Shape3D) VALUES (20, 0.2, 0.2, 0.1, 1, 2)");
		Node(21, NodeTypes.Geometry, (int)NodeSubTypes.PhotometricGeometry, "LEO", 20);
		FileNode(22, 21, 28, 2, "leo.ldt", 0, Ldc);
		Node(23, NodeTypes.Geometry, (int)NodeSubTypes.BasicLamp, "LED 1000", 21);
		// Flux 1000, power 10 and absolute photometry are set. Colour temperature and colour index
		// are stored as text.
		Sql("INSERT INTO Lamp (NodeID, LampTypeID, Flux, Power, ColorTemperature, ColorIndex, IsAbsolutePhotometry) VALUES (23, 1, 1000, 10, '3000', '80', 1)");
		// The equipment under the LEO has total load 12, which the tests read back as TotalLoad.
		Node(24, NodeTypes.Equipment, (int)NodeSubTypes.Equipment, "Driver", 21);
		Sql("INSERT INTO Equipment (NodeID, NoLamps, TotalLoad, LampCanOverridePhotometry) VALUES (24, 1, 12, 0)");

		// Luminaire 30 is marked incomplete: its LEO gets no LDT, and its lamp node gets no Lamp
		// row.
		Node(30, NodeTypes.Luminaire, 0, "DL-2", 0, (int)ArticleStatus.IncompleteArticle);
		Node(31, NodeTypes.Geometry, 0, "Housing", 30);
		Node(32, NodeTypes.Geometry, (int)NodeSubTypes.PhotometricGeometry, "LEO", 31);
		Node(33, NodeTypes.Geometry, (int)NodeSubTypes.BasicLamp, "LED 0", 32);

		Node(40, NodeTypes.AccessoryCombination, 0, "Lens set", 1);
		Node(41, NodeTypes.Accessory, 0, "Lens", 40);
		Sql("INSERT INTO Accessory (NodeID, AccessoryType, FluxCorrectionFactor) VALUES (41, 3, 0.9)");
		Text(41, 41, 0, 1031, "Linse");
		Text(42, 41, 0, 2057, "Lens");
		// The texts are written type 13 before type 12; the accessory test expects them as "First
		// text", "Second text".
		Text(43, 41, 13, 0, "Second text");
		Text(44, 41, 12, 0, "First text");
		FileNode(45, 41, 18, 1, "lens.png", 0, [9]);
		Node(46, NodeTypes.Spectrum, 0, "Lens spectrum", 41);
		Sql("INSERT INTO Spectrum (NodeID, Content) VALUES (46, '380\t0.1')");
		Node(47, NodeTypes.Modification, 0, "Lens LDC", 41);
		// Besides its link under the accessory, the modification also hangs under luminaire 1
		// through a second NodeList row.
		Sql("INSERT INTO NodeList (ParentID, ChildID, SortNo) VALUES (1, 47, 47)");
		// ReferenceNodeID 24 points at the driver equipment under the LEO.
		Sql("INSERT INTO Modification (NodeID, ReferenceNodeID) VALUES (47, 24)");
		// The modification's own LDT file is node 48, which the JSON round trip later checks.
		FileNode(48, 47, 28, 2, "lens.ldt", 0, Ldc);
		dba.CloseDBConnection();
		return path;
	}
}
