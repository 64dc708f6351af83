/*
 * Adds a housing geometry, a photometric LEO with an LDT file and a lamp to three luminaires of
 * the shared sample catalogue, then writes a search table profile beside the database. Create
 * builds the base database first and reopens it on one connection, which the local Sql and Node
 * helpers share. That connection is closed before the profile is saved, so both returned paths
 * point at finished files.
 */
using System.Data.OleDb;
using Landeno.Data.OleDatabases;
using SearchTableWorks;
using SearchTableWorksEnums;
using StructureEnums;
using SampleCatalogue = Landeno.Tests.SearchTable.SampleCatalogue;

namespace Landeno.Tests.SearchControls;

/// <summary>
/// The search table tests' sample catalogue with each complete luminaire in a housing with one
/// light emitting surface with its LDC and lamp: Downlight (1) 0.2 m, Spotlight (2) 0.6 m, Light 4 (4) 1.2 m
/// long; and a profile file for names, product types and housing lengths.
/// </summary>
internal static class ControlsCatalogue
{
	/// <summary>
	/// more is passed on to SampleCatalogue.Create, which adds luminaires from id 4 up. Only ids 1,
	/// 2 and 4 get geometry here, whatever more is.
	/// </summary>
	public static (string Database, string Profile) Create(int more = 1)
	{
		var path = SampleCatalogue.Create(more);
		var access = new OleDatabaseAccess(path);
		access.OpenDBConnection();
		void Sql(string sql, params object[] values)
		{
			var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			for (var i = 0; i < values.Length; i++)
				parameters.Add(new OleDatabaseCommandParameter("p" + i, values[i] switch { int => OleDbType.Integer, double => OleDbType.Double, byte[] => OleDbType.LongVarBinary, _ => OleDbType.VarWChar }, values[i]));
			access.ExecuteDBNonQuery(sql, parameters);
		}
		void Node(int id, NodeTypes type, int subType, string name, int parent)
		{
			Sql("INSERT INTO Node (Id, NodeTypeID, NodeSubTypeID, InternalName, Status, DialDefined) VALUES (?, ?, ?, ?, 0, 1)", id, (int)type, subType, name);
			Sql("INSERT INTO NodeList (ParentID, ChildID, SortNo) VALUES (?, ?, 1)", parent, id);
		}

		// Node ids are derived from the luminaire id by offset. For luminaire 2 the housing is
		// 1002, the LEO 2002, the LDT file 3002 and the lamp 4002, so the chains stay apart while
		// luminaire ids stay below 1000.
		foreach (var (id, length) in new[] { (1, 0.2), (2, 0.6), (4, 1.2) })
		{
			Node(1000 + id, NodeTypes.Geometry, 0, "Housing", id);
			// SizeX carries the housing length that the profile's Geometry Length criterion
			// searches; Y and Z are fixed at 0.1.
			Sql("INSERT INTO Geometry (NodeID, SizeX, SizeY, SizeZ) VALUES (?, ?, ?, ?)", 1000 + id, length, 0.1, 0.1);
			Node(2000 + id, NodeTypes.Geometry, (int)NodeSubTypes.PhotometricGeometry, "LEO", 1000 + id);
			Node(3000 + id, NodeTypes.File, 28, "leo.ldt", 2000 + id);
			// The LDT content is a single byte; the controls tests read no photometry from it.
			Sql("INSERT INTO FileContent (ID, FileCategory, Content) VALUES (?, ?, ?)", 3000 + id, 2, new byte[] { 1 });
			Sql("INSERT INTO FileName (ID, Label, FileContentID, NodeID, LanguageID) VALUES (?, ?, ?, ?, ?)", 3000 + id, "leo.ldt", 3000 + id, 3000 + id, 0);
			Node(4000 + id, NodeTypes.Geometry, (int)NodeSubTypes.BasicLamp, "LED", 2000 + id);
			Sql("INSERT INTO Lamp (NodeID, LampTypeID, Flux) VALUES (?, ?, ?)", 4000 + id, 1, 1000.0);
		}
		access.CloseDBConnection();

		// The three criteria are the ones the controls test binds its boxes to: luminaire name,
		// product type and geometry length.
		var profile = new SearchTableProfile();
		profile.Criteria.Add(new(ProductParts.Luminaire, SearchCategories.CategoryMasterLight));
		profile.Criteria.Add(new(ProductParts.Luminaire, SearchCategories.LDProductType));
		profile.Criteria.Add(new(ProductParts.Geometry, SearchCategories.Length));
		// The profile goes into the database's own temporary directory, so every call gets a
		// separate one.
		var file = Path.Combine(Path.GetDirectoryName(path), "profile.stp");
		profile.SaveToFile(file, false);
		return (path, file);
	}
}
