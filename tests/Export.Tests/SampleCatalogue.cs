/*
 * Builds a throwaway catalogue file for the export tests. It copies the template database to a
 * fresh temporary path and fills it row by row through three local helpers that all end in one
 * parameterised OleDb command. Node writes a node row and its parent link, Text writes a
 * language-0 text row, and Sql maps each argument's runtime type to an OleDb column type. Both
 * luminaires store the same Ldt bytes, so tests can compare either one against Intensities. The
 * connection is closed before the path is returned, and nothing here deletes the file.
 */
using System.Data.OleDb;
using System.Globalization;
using System.Text;
using Landeno.Data.OleDatabases;
using Structure;
using StructureEnums;

namespace Landeno.Tests.Export;

/// <summary>
/// A catalogue database made from the schema: luminaire 1 with a housing, a LEO whose light
/// distribution is <see cref="Ldt"/> (rotationally symmetric, 1000 lm) and one LED lamp on a driver;
/// luminaire 2 holds the same in geometry combinations (a combination with the LEO surface and a
/// combination of driver and lamp).
/// </summary>
internal static class SampleCatalogue
{
	/// <summary>
	/// One vertical plane of 13 values for gamma 0° to 180° at 15°. With rotational symmetry,
	/// EULUMDAT stores only a single plane, and tests compare read-back intensities against this
	/// array.
	/// </summary>
	public static readonly double[] Intensities = [320, 310, 280, 230, 160, 80, 20, 0, 0, 0, 0, 0, 0];

	/// <summary>
	/// The header follows EULUMDAT line order: symmetry 1, 24 C-planes every 15° and 13 gamma
	/// angles every 15°, then one lamp set of 1000 lm. The ten 0.5 entries fill the direct-ratio
	/// block. Lines are joined with CRLF and end with one, and numbers use the invariant culture so
	/// a comma-decimal machine writes the same bytes.
	/// </summary>
	public static readonly byte[] Ldt = Encoding.ASCII.GetBytes(string.Join("\r\n",
		new[] { "Landeno", "1", "1", "24", "15", "13", "15", "R-1", "Downlight", "DL-1", "dl1.ldt", "2026-01-01", "200", "0", "100", "150", "0", "0", "0", "0", "0",
			"100", "80", "1", "0", "1", "1", "LED 1000", "1000", "3000", "80", "12" }
			.Concat(Enumerable.Repeat("0.5", 10))
			.Concat(Enumerable.Range(0, 24).Select(c => (c * 15).ToString(CultureInfo.InvariantCulture)))
			.Concat(Enumerable.Range(0, 13).Select(g => (g * 15).ToString(CultureInfo.InvariantCulture)))
			.Concat(Intensities.Select(i => i.ToString(CultureInfo.InvariantCulture)))) + "\r\n");

	public static string Create()
	{
		// A GUID name keeps parallel test runs from sharing a file.
		var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dxb");
		DBA.CreateDatabaseFromTemplate(path);
		var dba = new DBA(path);
		// The connection stays open for every insert below and is closed only at the end.
		dba.OpenDBConnection();
		// The statements use positional '?' markers, so values must come in the order of their
		// question marks. The column type is chosen per value: 1 becomes Integer, 0.2 Double, the
		// Ldt array LongVarBinary, and anything else, including strings, VarWChar.
		void Sql(string sql, params object[] values)
		{
			var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			for (var i = 0; i < values.Length; i++)
				parameters.Add(new OleDatabaseCommandParameter("p" + i, values[i] switch { int => OleDbType.Integer, double => OleDbType.Double, byte[] => OleDbType.LongVarBinary, _ => OleDbType.VarWChar }, values[i]));
			dba.ExecuteDBNonQuery(sql, parameters);
		}
		// A parent of 0 marks a root luminaire and gets no NodeList row. For children, SortNo
		// reuses the node id, so siblings sort in id order, for example lamp 23 before driver 24.
		void Node(int id, NodeTypes type, int subType, string name, int parent)
		{
			Sql("INSERT INTO Node (Id, NodeTypeID, NodeSubTypeID, InternalName, Status, DialDefined) VALUES (?, ?, ?, ?, 0, 1)", id, (int)type, subType, name);
			if (parent != 0) Sql("INSERT INTO NodeList (ParentID, ChildID, SortNo) VALUES (?, ?, ?)", parent, id, id);
		}
		// Text row ids are a sequence of their own in their own table, so Text(51, 50, ...) does
		// not clash with node 51.
		void Text(int id, int node, int type, string content) =>
			Sql("INSERT INTO LanguageDependentInfo (ID, NodeID, LanguageDependentInfoTypeID, LanguageID, Content, DialDefined) VALUES (?, ?, ?, 0, ?, 1)", id, node, type, content);

		// Records the schema version as a property row before any node data.
		Sql("INSERT INTO _DatabaseStatus ([Property], [Value]) VALUES ('DBStructure', '2.1')");
		Node(1, NodeTypes.Luminaire, 0, "DL-1", 0);
		Sql("INSERT INTO Luminaire (NodeID, Manufacturer, Ean, InternalIdentifier, LumDistType) VALUES (1, 'Landeno', '4000000000017', 'dl1', 2)");
		Text(1, 1, (int)LanguageDependentInfoTypes.Name, "Downlight");
		Text(2, 1, (int)LanguageDependentInfoTypes.CatalogNumber, "DL-1");
		// Luminaire 1 nests directly: housing 20 sits under the luminaire, photometric surface 21
		// under the housing, and the file, lamp and driver under 21.
		Node(20, NodeTypes.Geometry, 0, "Housing", 1);
		Sql("INSERT INTO Geometry (NodeID, SizeX, SizeY, SizeZ, Shape2D, Shape3D) VALUES (20, 0.2, 0.2, 0.1, 1, 2)");
		Node(21, NodeTypes.Geometry, (int)NodeSubTypes.PhotometricGeometry, "LEO", 20);
		Sql("INSERT INTO Geometry (NodeID, SizeX, SizeY, SizeZ, Shape2D, Shape3D, LumDistType, LDCRotation, HeightC0, HeightC90, HeightC180, HeightC270) VALUES (21, 0.15, 0.15, 0, 1, 0, 1, 0, 0, 0, 0, 0)");
		// File node 22 shares its id with its FileContent and FileName rows, and the FileName row
		// ties label, content and node together.
		Node(22, NodeTypes.File, 28, "dl1.ldt", 21);
		Sql("INSERT INTO FileContent (ID, FileCategory, Content) VALUES (22, 2, ?)", Ldt);
		Sql("INSERT INTO FileName (ID, Label, FileContentID, NodeID, LanguageID) VALUES (22, 'dl1.ldt', 22, 22, 0)");
		Node(23, NodeTypes.Geometry, (int)NodeSubTypes.BasicLamp, "LED 1000", 21);
		Text(23, 23, (int)LanguageDependentInfoTypes.Name, "LED 1000");
		// Lamp 23 carries 1000 lm, the same flux written inside Ldt, with IsAbsolutePhotometry 0
		// and correction factor 1.
		Sql("INSERT INTO Lamp (NodeID, LampTypeID, Flux, Power, ColorTemperature, ColorIndex, IsAbsolutePhotometry, CorrectionFactor) VALUES (23, 1, 1000, 10, '3000', '80', 0, 1)");
		Node(24, NodeTypes.Equipment, (int)NodeSubTypes.Equipment, "Driver", 21);
		Sql("INSERT INTO Equipment (NodeID, NoLamps, TotalLoad, LampCanOverridePhotometry) VALUES (24, 1, 12, 0)");

		Node(50, NodeTypes.Luminaire, 0, "DL-2", 0);
		Sql("INSERT INTO Luminaire (NodeID, Manufacturer, Ean, InternalIdentifier, LumDistType) VALUES (50, 'Landeno', '4000000000024', 'dl2', 2)");
		Text(50, 50, (int)LanguageDependentInfoTypes.Name, "Downlight 2");
		Text(51, 50, (int)LanguageDependentInfoTypes.CatalogNumber, "DL-2");
		// Here the housing itself is the photometric-geometry node, while light-emitting surface
		// 53 sits one level down inside combination 52.
		Node(51, NodeTypes.Geometry, (int)NodeSubTypes.PhotometricGeometry, "Housing", 50);
		Sql("INSERT INTO Geometry (NodeID, SizeX, SizeY, SizeZ, Shape2D, Shape3D) VALUES (51, 0.2, 0.2, 0.1, 1, 4)");
		Node(52, NodeTypes.GeometricCombination, 0, "LEO combination", 50);
		Node(53, NodeTypes.Geometry, (int)NodeSubTypes.LEOGeometry, "LEO", 52);
		Sql("INSERT INTO Geometry (NodeID, SizeX, SizeY, SizeZ, Shape2D, Shape3D, LumDistType, LDCRotation, HeightC0, HeightC90, HeightC180, HeightC270) VALUES (53, 0.15, 0.15, 0, 1, 0, 1, 0, 0, 0, 0, 0)");
		Node(54, NodeTypes.File, 28, "dl2.ldt", 53);
		Sql("INSERT INTO FileContent (ID, FileCategory, Content) VALUES (54, 2, ?)", Ldt);
		Sql("INSERT INTO FileName (ID, Label, FileContentID, NodeID, LanguageID) VALUES (54, 'dl2.ldt', 54, 54, 0)");
		// The lamp combination sits beside surface 53 inside combination 52, so driver 56 and lamp
		// 57 are reached through two combinations.
		Node(55, NodeTypes.GeometricCombination, 0, "Lamp combination", 52);
		Node(56, NodeTypes.Equipment, (int)NodeSubTypes.Equipment, "Driver", 55);
		Sql("INSERT INTO Equipment (NodeID, NoLamps, TotalLoad, LampCanOverridePhotometry) VALUES (56, 1, 12, 0)");
		Node(57, NodeTypes.Geometry, (int)NodeSubTypes.BasicLamp, "LED 1000", 55);
		Sql("INSERT INTO Lamp (NodeID, LampTypeID, Flux, Power, ColorTemperature, ColorIndex, IsAbsolutePhotometry, CorrectionFactor) VALUES (57, 1, 1000, 10, '3000', '80', 0, 1)");
		// Closing before returning lets the caller reopen the file.
		dba.CloseDBConnection();
		return path;
	}
}
