/*
 * Creates a fresh catalogue database from the template in its own temporary directory. It then
 * fills that database with luminaire nodes and their rows, names in two languages, and product
 * type labels. The search table tests also use Parameters and Sql to query and change the database
 * afterwards. Sql opens and closes a connection for every statement, while Create keeps one
 * connection open for all of its inserts.
 */
using System.Data.OleDb;
using Landeno.Data.OleDatabases;
using Structure;
using StructureEnums;

namespace Landeno.Tests.SearchTable;

/// <summary>
/// A catalogue database made from the schema: luminaires 1 and 2 with names in the base language
/// and German, product types with names; the incomplete luminaire 3; more luminaires on request.
/// </summary>
internal static class SampleCatalogue
{
	public static OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> Parameters(params object[] values)
	{
		var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
		for (var i = 0; i < values.Length; i++)
			parameters.Add(new OleDatabaseCommandParameter("p" + i, values[i] is int ? OleDbType.Integer : OleDbType.VarWChar, values[i]));
		return parameters;
	}

	public static void Sql(string path, string sql, params object[] values)
	{
		var access = new OleDatabaseAccess(path);
		access.OpenDBConnection();
		access.ExecuteDBNonQuery(sql, Parameters(values));
		access.CloseDBConnection();
	}

	public static string Create(int more = 0)
	{
		// Each catalogue needs its own directory, because the search table build writes zip caches
		// and the tests write the profile next to the database.
		var directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		Directory.CreateDirectory(directory);
		var path = Path.Combine(directory, "catalogue.dxb");
		DBA.CreateDatabaseFromTemplate(path);
		var access = new OleDatabaseAccess(path);
		access.OpenDBConnection();
		void Sql(string sql, params object[] values) => access.ExecuteDBNonQuery(sql, Parameters(values));
		void Luminaire(int id, string name, string nameDe, int productType, int status = 0)
		{
			Sql("INSERT INTO Node (Id, NodeTypeID, NodeSubTypeID, InternalName, Status, DialDefined) VALUES (?, ?, 0, ?, ?, 1)", id, (int)NodeTypes.Luminaire, name, status);
			// InternalIdentifier is the name in lower case, for example "downlight".
			Sql("INSERT INTO Luminaire (NodeID, Manufacturer, InternalIdentifier, ProductTypeID, ArticleInfoID) VALUES (?, 'Landeno', ?, ?, 0)", id, name.ToLower(), productType);
			// Both name rows share the luminaire's id as their ID: one is in language 0 and one in
			// 1031.
			Sql("INSERT INTO LanguageDependentInfo (ID, NodeID, LanguageDependentInfoTypeID, LanguageID, Content, DialDefined) VALUES (?, ?, 0, 0, ?, 1)", id, id, name);
			Sql("INSERT INTO LanguageDependentInfo (ID, NodeID, LanguageDependentInfoTypeID, LanguageID, Content, DialDefined) VALUES (?, ?, 0, 1031, ?, 1)", id, id, nameDe);
		}

		Luminaire(1, "Downlight", "Einbauleuchte", 5);
		Luminaire(2, "Spotlight", "Strahler", 6);
		// Luminaire 3 carries the incomplete status, and the search table leaves it out.
		Luminaire(3, "Draft", "Entwurf", 5, (int)ArticleStatus.IncompleteArticle);
		// The extra luminaires start at id 4: with more = 2 the loop adds Light 4 and Light 5,
		// both of product type 5.
		for (var id = 4; id < 4 + more; id++)
			Luminaire(id, "Light " + id, "Leuchte " + id, 5);
		// Only type 5 gets labels, in 1031 and 2057; type 6 has none.
		Sql("INSERT INTO ProductType (ID, LanguageID, Label) VALUES (5, 1031, 'Innenleuchte')");
		Sql("INSERT INTO ProductType (ID, LanguageID, Label) VALUES (5, 2057, 'Indoor luminaire')");
		access.CloseDBConnection();
		return path;
	}
}
