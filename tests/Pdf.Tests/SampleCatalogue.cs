/*
 * Builds a fresh catalogue database file per call by copying the template and inserting nodes,
 * texts, files and attributes through parameterised SQL. It then closes the database and returns
 * the path for callers to open with their own DBA. Png and PdfText supply image bytes to store and
 * a way to read back what a PDF shows.
 */
using System.Data.OleDb;
using System.Drawing;
using System.Drawing.Imaging;
using Landeno.Data.OleDatabases;
using PdfSharp.Pdf.IO;
using Structure;
using StructureEnums;

namespace Landeno.Tests.Pdf;

/// <summary>
/// A catalogue database made from the schema with two luminaires: 1 "Downlight Alpha" (picture, a LEO
/// with a real LDT, lamp and equipment, groups of subtype 8 and 9, IP and mounting, preview dimensions)
/// and 2 "Panel Beta" (texts only); plus a reader of the texts a PDF shows.
/// </summary>
internal static class SampleCatalogue
{
	public static string Create()
	{
		var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dxb");
		DBA.CreateDatabaseFromTemplate(path);
		var dba = new DBA(path);
		dba.OpenDBConnection();
		// Picks the OLE DB type from each value's runtime type (int, byte array, otherwise text).
		// Values bind in order to the positional "?" placeholders, named p0, p1 and so on.
		void Sql(string sql, params object[] values)
		{
			var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			for (var i = 0; i < values.Length; i++)
				parameters.Add(new OleDatabaseCommandParameter("p" + i, values[i] switch { int => OleDbType.Integer, byte[] => OleDbType.LongVarBinary, _ => OleDbType.VarWChar }, values[i]));
			dba.ExecuteDBNonQuery(sql, parameters);
		}
		// Inserts a node and, when parent is not 0, links it under the parent with SortNo equal to
		// its id, so children sort by id.
		void Node(int id, NodeTypes type, int subType, string name, int parent)
		{
			Sql("INSERT INTO Node (Id, NodeTypeID, NodeSubTypeID, InternalName, Status, DialDefined) VALUES (?, ?, ?, ?, 0, 1)", id, (int)type, subType, name);
			if (parent != 0) Sql("INSERT INTO NodeList (ParentID, ChildID, SortNo) VALUES (?, ?, ?)", parent, id, id);
		}
		// Text ids are node * 10 + type, unique while type stays below 10; for example, node 1
		// with type 2 gets id 12. Every text uses language 0.
		void Text(int node, int type, string content) =>
			Sql("INSERT INTO LanguageDependentInfo (ID, NodeID, LanguageDependentInfoTypeID, LanguageID, Content, DialDefined) VALUES (?, ?, ?, 0, ?, 1)", node * 10 + type, node, type, content);
		// One id serves as node, file content and file name, so each file node needs an id no
		// other file uses.
		void FileNode(int id, int parent, int subType, int category, string name, byte[] content)
		{
			Node(id, NodeTypes.File, subType, name, parent);
			Sql("INSERT INTO FileContent (ID, FileCategory, Content) VALUES (?, ?, ?)", id, category, content);
			Sql("INSERT INTO FileName (ID, Label, FileContentID, NodeID, LanguageID) VALUES (?, ?, ?, ?, 0)", id, name, id, id);
		}

		Node(1, NodeTypes.Luminaire, 0, "DA-100", 0);
		Sql("INSERT INTO Luminaire (NodeID, Manufacturer, IkRating) VALUES (1, 'Landeno', 'IK08')");
		Text(1, 0, "Downlight Alpha");
		Text(1, 1, "DA-100");
		Text(1, 2, "Recessed downlight for offices.");
		FileNode(2, 1, (int)FileSubType.Image, 1, "da100.png", Png(400, 300));
		Node(3, NodeTypes.Group, 8, "Indoor", 1);
		Text(3, 0, "Indoor");
		Node(4, NodeTypes.Group, 9, "Downlights", 1);
		Text(4, 0, "Downlights");
		Node(5, NodeTypes.DesignCategory, 25, "IP44", 1);
		Text(5, 0, "44");
		Node(6, NodeTypes.Mounting, 0, "Recessed", 1);
		Sql("INSERT INTO Mounting (NodeID, MountingType, RalnerenMountingType) VALUES (6, 3, 1)");
		Sql("INSERT INTO MountingType (ID, DialDefined, LanguageID, Label) VALUES (3, 1, 0, 'Recessed ceiling')");
		Node(10, NodeTypes.Geometry, 0, "Housing", 1);
		Sql("INSERT INTO Geometry (NodeID, SizeX, SizeY, SizeZ, Shape2D, Shape3D) VALUES (10, 0.2, 0.2, 0.1, 1, 2)");
		Node(11, NodeTypes.Geometry, (int)NodeSubTypes.PhotometricGeometry, "LEO", 10);
		// The LDT is read relative to the working directory, so Data/downlight.ldt must be present
		// in the test output.
		FileNode(12, 11, 28, 2, "downlight.ldt", System.IO.File.ReadAllBytes("Data/downlight.ldt"));
		Node(13, NodeTypes.Geometry, (int)NodeSubTypes.BasicLamp, "LED 1000", 11);
		Text(13, 0, "LED 1000");
		Sql("INSERT INTO Lamp (NodeID, LampTypeID, Flux, Power, ColorTemperature, ColorIndex, IsAbsolutePhotometry) VALUES (13, 1, 1000, 10, '3000K', '80', 0)");
		Node(14, NodeTypes.Equipment, (int)NodeSubTypes.Equipment, "Driver", 11);
		Sql("INSERT INTO Equipment (NodeID, NoLamps, TotalLoad, LampCanOverridePhotometry) VALUES (14, 1, 12, 0)");
		// Attribute ids start at 1 and rise with each pair. The three values give article 1 the
		// 200x150x100 mm shown on its sheet.
		var attribute = 1;
		foreach (var (replicationId, value) in new[] { ("4ff360bf30b2442ea7046b50ac672eb3", "0.2"), ("f541a542d25944b695e494d970e1c7d9", "0.15"), ("3e76e2c678d54090ad506d147a37df5e", "0.1") })
		{
			Sql("INSERT INTO LS_Attribute (AttributeID, ReplicationID) VALUES (?, ?)", attribute, replicationId);
			Sql("INSERT INTO LS_AttributeValues (ArticleNodeID, AttributeID, SingleValue) VALUES (1, ?, ?)", attribute++, value);
		}

		// Article 20 gets only texts and no groups, which is why PdfCreator logs a failure for it.
		Node(20, NodeTypes.Luminaire, 0, "PB-200", 0);
		Text(20, 0, "Panel Beta");
		Text(20, 1, "PB-200");
		dba.CloseDBConnection();
		return path;
	}

	public static byte[] Png(int width, int height)
	{
		// An empty bitmap of the given size encoded as PNG; only its width and height reach the
		// PDF.
		using var bitmap = new Bitmap(width, height);
		using var stream = new MemoryStream();
		bitmap.Save(stream, ImageFormat.Png);
		return stream.ToArray();
	}

	/// <summary>The decoded content streams of every page of a PDF file.</summary>
	public static string PdfText(string path)
	{
		// Each page's content streams are taken unfiltered and decoded as ISO-8859-1, one
		// character per byte, so drawn strings can be matched with Contains.
		using var document = PdfReader.Open(path, PdfDocumentOpenMode.Import);
		return string.Concat(document.Pages.Cast<PdfSharp.Pdf.PdfPage>().SelectMany(page => Enumerable.Range(0, page.Contents.Elements.Count).Select(i => page.Contents.Elements.GetDictionary(i)))
			.Select(content => System.Text.Encoding.GetEncoding(28591).GetString(content.Stream.UnfilteredValue)));
	}
}
