using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.Linq;
using Landeno.Data.OleDatabases;
using Structure.LumSearchDataAccess;
using StructureEnums;

namespace Structure
{
    /// <summary>
    /// Database access to a catalogue database (.dxb) through OleDatabaseAccess. The catalogue is a tree
    /// of nodes (Node, linked by NodeList) with their texts (LanguageDependentInfo), files (FileName,
    /// FileContent) and values (Luminaire, Geometry, Lamp, Equipment, ...); DBA reads them into the
    /// catalogue objects (Article, LampGeometry, File, ...).
    /// </summary>
    public partial class DBA
    {
        /// <summary>The strategies StandardOfflinePlugin and SearchTableWorks set for the caches; past their limit both remove the oldest entry.</summary>
        public enum CacheStrategy
        {
            OnDemand,
            RemoveOldest,
        }

        /// <summary>Oldest database structure (_DatabaseStatus "DBStructure") this code reads.</summary>
        public static string MinRequiredDBStructure = "1.0";

        /// <summary>Number of file contents kept in the file cache (0: no limit).</summary>
        public static long FileCacheLimit { get; set; }

        private static readonly ObjectCache<string, byte[]> FileCache = new ObjectCache<string, byte[]>();
        private readonly ObjectCache<string, Article> _articleCache = new ObjectCache<string, Article>();
        private readonly ObjectCache<string, object> _itemCache = new ObjectCache<string, object>();
        private readonly OleDatabaseAccess _access;
        private readonly string _password;
        private IAttributeDataAccess _lumsearchDataAccess;

        public DBA(string pathToDatabaseFile) : this(pathToDatabaseFile, string.Empty)
        {
        }

        public DBA(string pathToDatabaseFile, string password)
        {
            PathToDatabaseFile = pathToDatabaseFile;
            _password = password ?? string.Empty;
            _access = new OleDatabaseAccess(pathToDatabaseFile, _password);
        }

        public string PathToDatabaseFile { get; }
        public bool UseCatalogueCache { get; set; }
        public CacheStrategy ArticleCacheStrategy { get; set; }
        public CacheStrategy ItemCacheStrategy { get; set; }
        public long ArticleCacheLimit { get; set; }
        public long ItemCacheLimit { get; set; }
        public ConnectionState State => _access.State;

        /// <summary>The LumSearch attributes of the catalogue.</summary>
        public IAttributeDataAccess LumsearchDataAccess => _lumsearchDataAccess ?? (_lumsearchDataAccess = new TaggedAttributeDataAccessDxb(this));

        internal OleDatabaseAccess Access => _access;

        /// <summary>Makes a new, empty catalogue database file.</summary>
        public static void CreateDatabaseFromTemplate(string pathToDatabaseFile) =>
            CatalogueDatabaseTemplate.CreateDatabase(pathToDatabaseFile);

        public void OpenDBConnection()
        {
            if (_access.State != ConnectionState.Open)
                _access.OpenDBConnection();
        }

        public void CloseDBConnection() => _access.CloseDBConnection();

        /// <summary>
        /// Repairs and compacts the database file with the Jet engine: compacted into a new file that then
        /// replaces it. The connection is closed first; no other connection to the file may be open.
        /// </summary>
        public void RepairAndCompactDatabase()
        {
            CloseDBConnection();
            var compacted = PathToDatabaseFile + ".compacted";
            string Jet(string file) => "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + file + ";Jet OLEDB:Database Password=" + _password;
            new JRO.JetEngine().CompactDatabase(Jet(PathToDatabaseFile), Jet(compacted));
            System.IO.File.Delete(PathToDatabaseFile);
            System.IO.File.Move(compacted, PathToDatabaseFile);
        }

        /// <summary>Runs a select on the open connection; callers may query from several threads, so one command runs at a time.</summary>
        public DataTable ExecuteDBQuery(string sqlQuery,
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = null, bool hasTransaction = false)
        {
            lock (_access)
                return _access.ExecuteDBQuery(sqlQuery, parameters, hasTransaction);
        }

        public int ExecuteDBNonQuery(string sqlQuery,
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = null, bool hasTransaction = false)
        {
            lock (_access)
                return _access.ExecuteDBNonQuery(sqlQuery, parameters, hasTransaction);
        }

        internal static OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> Parameters(params object[] namesAndValues)
        {
            var collection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            for (var i = 0; i < namesAndValues.Length; i += 2)
            {
                var value = namesAndValues[i + 1] ?? DBNull.Value;
                var type = value is int ? OleDbType.Integer
                    : value is double ? OleDbType.Double
                    : value is byte[] ? OleDbType.LongVarBinary
                    : OleDbType.VarWChar;
                collection.Add(new OleDatabaseCommandParameter((string)namesAndValues[i], type, value));
            }

            return collection;
        }

        internal DataTable Query(string sql, bool hasTransaction, params object[] namesAndValues) =>
            ExecuteDBQuery(sql, Parameters(namesAndValues), hasTransaction);

        internal static int ToInt(object value) => value == null || value == DBNull.Value ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);

        internal static double ToDouble(object value) => value == null || value == DBNull.Value ? 0d : Convert.ToDouble(value, CultureInfo.InvariantCulture);

        internal static string ToText(object value) => value == null || value == DBNull.Value ? null : Convert.ToString(value, CultureInfo.InvariantCulture);

        /// <summary>A value of _DatabaseStatus ("DBTimeStamp", "DBStructure", ...); the property is compared case-insensitively.</summary>
        public string GetDatabaseStatus(string property, bool hasTransaction = false)
        {
            var table = Query("SELECT [Value] FROM _DatabaseStatus WHERE [Property] = [Property:]", hasTransaction, "Property", property);
            return table.Rows.Count > 0 ? ToText(table.Rows[0][0]) : null;
        }

        #region Nodes

        private static Node ToNode(DataRow row) => new Node
        {
            Id = ToInt(row["Id"]),
            NodeType = ToInt(row["NodeTypeID"]),
            NodeSubType = ToInt(row["NodeSubTypeID"]),
            InternalName = ToText(row["InternalName"]),
            SortNo = row.Table.Columns.Contains("SortNo") ? ToInt(row["SortNo"]) : 0,
        };

        /// <summary>The nodes directly below a node, in their sort order.</summary>
        public List<Node> GetSubNodes(int nodeId, bool hasTransaction = false) =>
            Query("SELECT Node.Id, Node.NodeTypeID, Node.NodeSubTypeID, Node.InternalName, NodeList.SortNo FROM NodeList INNER JOIN Node ON NodeList.ChildID = Node.Id WHERE NodeList.ParentID = [ParentId:] ORDER BY NodeList.SortNo, Node.Id",
                hasTransaction, "ParentId", nodeId).Rows.Cast<DataRow>().Select(ToNode).ToList();

        /// <summary>The nodes a node sits directly under.</summary>
        public List<Node> GetTopNodes(int nodeId, bool hasTransaction = false) =>
            Query("SELECT Node.Id, Node.NodeTypeID, Node.NodeSubTypeID, Node.InternalName FROM NodeList INNER JOIN Node ON NodeList.ParentID = Node.Id WHERE NodeList.ChildID = [ChildId:] ORDER BY Node.Id",
                hasTransaction, "ChildId", nodeId).Rows.Cast<DataRow>().Select(ToNode).ToList();

        public List<Node> GetParentNodes(int nodeId) => GetTopNodes(nodeId);

        public List<Node> GetParentNodes(int nodeId, bool hasTransaction) => GetTopNodes(nodeId, hasTransaction);

        /// <summary>The nodes the given number of levels above a node (1: its parents).</summary>
        public List<Node> GetParentNodes(int nodeId, int levels)
        {
            var nodes = new List<Node> { new Node { Id = nodeId } };
            for (var level = 0; level < levels; level++)
                nodes = nodes.SelectMany(node => GetTopNodes(node.Id)).ToList();
            return nodes;
        }

        /// <summary>The ancestors of a node of one node type, nearest first.</summary>
        public List<Node> GetParentNodes(int nodeId, NodeTypes nodeType, bool hasTransaction = false)
        {
            var result = new List<Node>();
            var level = GetTopNodes(nodeId, hasTransaction);
            var seen = new HashSet<int>();
            while (level.Count > 0)
            {
                result.AddRange(level.Where(node => node.Type == nodeType && seen.Add(node.Id)));
                level = level.SelectMany(node => GetTopNodes(node.Id, hasTransaction)).ToList();
            }

            return result;
        }

        public int GetNodeSubTypeID(int nodeId, bool hasTransaction = false)
        {
            var table = Query("SELECT NodeSubTypeID FROM Node WHERE Id = [NodeId:]", hasTransaction, "NodeId", nodeId);
            return table.Rows.Count > 0 ? ToInt(table.Rows[0][0]) : 0;
        }

        #endregion
    }
}
