/*
 * Reads a catalogue node and everything below it into an object tree. ReadObject loads the Node
 * row and lets CreateObject build the typed object from that type's own table and the Geometry
 * table. It then fills the node's texts through ReadLangDepInfos, recurses into the sub-nodes and
 * lets Attach place each child where the parent keeps it. File nodes take the separate GetFile
 * path, whose bytes are cached per database path and content id. Public getters wrap ReadObject
 * with a cast and, for luminaires, lamps, equipment and modules, with caches switched by
 * UseCatalogueCache.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using StructureEnums;

namespace Structure
{
    public partial class DBA
    {
        #region Texts

        /// <summary>
        /// The texts of a node, one per text id: Content in langId where it has one, else the base text
        /// (LanguageID 0), else the text's only language; LangID the language of Content; Translations
        /// hold every language's text but the base one.
        /// </summary>
        private List<LanguageDependentInformation> ReadLangDepInfos(DataTable table, int langId)
        {
            var result = new List<LanguageDependentInformation>();
            // Rows are grouped by text id, and GroupBy keeps first-seen order. With the ORDER BY
            // ID, LanguageID of the callers' queries, the result is in id order and each group's
            // first row has the lowest language id.
            foreach (var rows in table.Rows.Cast<DataRow>().GroupBy(row => ToInt(row["ID"])))
            {
                // InformationTypeID and DialDefined come from the group's first row only; the
                // values in the other rows of the same id are not read.
                var first = rows.First();
                var info = new LanguageDependentInformation
                {
                    ID = rows.Key,
                    InformationTypeID = ToInt(first["LanguageDependentInfoTypeID"]),
                    DialDefined = ToInt(first["DialDefined"]),
                };
                foreach (var row in rows)
                {
                    var language = ToInt(row["LanguageID"]);
                    // For a language that appears twice in one group, the later row's text is the
                    // one kept.
                    if (language != 0)
                        info.Translations[language] = ToText(row["Content"]);
                    else
                        info.BaseContent = ToText(row["Content"]);
                }

                // Example: rows for languages 0, 3 and 7. With langId 7 Content is the language-7
                // text; with langId 5 it is the base text. If only languages 3 and 7 exist, langId
                // 5 gives language 3, the group's first row. The langId != 0 test keeps langId 0
                // from matching the base row in the first step.
                var own = rows.FirstOrDefault(row => langId != 0 && ToInt(row["LanguageID"]) == langId)
                          ?? rows.FirstOrDefault(row => ToInt(row["LanguageID"]) == 0)
                          ?? first;
                // LangID records which row was chosen, so a caller can tell a fallback from a real
                // translation.
                info.LangID = ToInt(own["LanguageID"]);
                info.Content = ToText(own["Content"]);
                result.Add(info);
            }

            return result;
        }

        /// <summary>
        /// The trailing space lets callers append the WHERE clause directly.
        /// </summary>
        private const string LangDepInfoColumns = "SELECT ID, LanguageDependentInfoTypeID, LanguageID, Content, DialDefined FROM LanguageDependentInfo ";

        /// <summary>
        /// The ORDER BY gives ReadLangDepInfos its groups in id order, with the lowest language
        /// first. The "NodeId" name after hasTransaction goes with the [NodeId:] placeholder.
        /// </summary>
        private List<LanguageDependentInformation> GetLangDepInfos(int nodeId, int langId, bool hasTransaction) =>
            ReadLangDepInfos(Query(LangDepInfoColumns + "WHERE NodeID = [NodeId:] ORDER BY ID, LanguageID", hasTransaction, "NodeId", nodeId), langId);

        /// <summary>One text by its id, in a language.</summary>
        public LanguageDependentInformation GetLanguageDependentInformation(int id, int langId = 0, bool hasTransaction = false) =>
            ReadLangDepInfos(Query(LangDepInfoColumns + "WHERE ID = [Id:] ORDER BY LanguageID", hasTransaction, "Id", id), langId).FirstOrDefault();

        #endregion

        #region Files

        /// <summary>A file node with its name, language and category, and its bytes when withContent is set.</summary>
        public File GetFile(int fileId, bool withContent = true, bool hasTransaction = false)
        {
            // The inner joins mean that a node without a FileName row, or a FileName without its
            // FileContent, yields no row and so null.
            var table = Query("SELECT Node.Id, Node.NodeTypeID, Node.NodeSubTypeID, Node.InternalName, Node.DialDefined, FileName.ID AS FileNameID, FileName.Label, FileName.LanguageID, FileName.FileContentID, FileContent.FileCategory FROM (Node INNER JOIN FileName ON FileName.NodeID = Node.Id) INNER JOIN FileContent ON FileName.FileContentID = FileContent.ID WHERE Node.Id = [NodeId:]",
                hasTransaction, "NodeId", fileId);
            if (table.Rows.Count == 0)
                return null;

            // Only the first row is used. The query has no ORDER BY, so for a node with several
            // FileName rows the database decides which one that is.
            var row = table.Rows[0];
            var file = new File
            {
                ID = fileId,
                NodeType = ToInt(row["NodeTypeID"]),
                NodeSubType = ToInt(row["NodeSubTypeID"]),
                InternalName = ToText(row["InternalName"]),
                DialDefined = ToInt(row["DialDefined"]),
                FileNameID = ToInt(row["FileNameID"]),
                FileName = ToText(row["Label"]),
                LanguageID = ToInt(row["LanguageID"]),
                FileContentID = ToInt(row["FileContentID"]),
                FileCategory = ToInt(row["FileCategory"]),
            };
            // Texts are always read with langId 0, so each Content is the base text where one
            // exists, whatever language the caller reads in.
            file.LangDepInfos = GetLangDepInfos(fileId, 0, hasTransaction);
            // With withContent false the bytes are never queried and BinaryContent keeps its
            // default.
            if (withContent)
                file.BinaryContent = GetFileContentUsingFileCache(file.FileContentID, hasTransaction);
            return file;
        }

        /// <summary>The bytes of a file content, kept in the file cache (up to FileCacheLimit contents).</summary>
        public byte[] GetFileContentUsingFileCache(int fileContentId, bool hasTransaction = false)
        {
            // The database path is part of the key, so contents with the same id from different
            // catalogue files get separate entries.
            var key = PathToDatabaseFile + "|" + fileContentId;
            if (FileCache.TryGet(key, out var content))
                return content;

            var table = Query("SELECT Content FROM FileContent WHERE ID = [Id:]", hasTransaction, "Id", fileContentId);
            // A missing row or a NULL Content gives null, and that null is handed to the cache
            // like a real content.
            content = table.Rows.Count > 0 && table.Rows[0][0] != DBNull.Value ? (byte[])table.Rows[0][0] : null;
            // FileCacheLimit is passed with every Add rather than set once on the cache.
            FileCache.Add(key, content, FileCacheLimit);
            return content;
        }

        /// <summary>Stores the reduced (resized) picture of a file beside its original content.</summary>
        public void SaveReducedImageFileContent(int fileNameId, byte[] content, bool hasTransaction = false) =>
            ExecuteDBNonQuery("UPDATE FileContent SET ReducedImageFileContent = [Content:] WHERE ID IN (SELECT FileContentID FROM FileName WHERE ID = [FileNameId:])",
                Parameters("Content", content, "FileNameId", fileNameId), hasTransaction);

        #endregion

        #region Objects

        /// <summary>
        /// Example: any node with subtype BasicLamp counts, whatever its type, but subtype
        /// SourceWithEmittingSurface counts only with node type LED_IE. &amp;&amp; binds tighter
        /// than ||, so the second line is one condition.
        /// </summary>
        private static bool IsLamp(int nodeType, int nodeSubType) =>
            nodeSubType == (int)NodeSubTypes.BasicLamp ||
            nodeType == (int)NodeTypes.LED_IE && nodeSubType == (int)NodeSubTypes.SourceWithEmittingSurface;

        /// <summary>The object of a node with everything below it (texts, files, geometries, ...).</summary>
        private BasicObject ReadObject(int nodeId, int langId, bool hasTransaction, bool asChannel = false)
        {
            var table = Query("SELECT Id, NodeTypeID, NodeSubTypeID, InternalName, Status, DialDefined FROM Node WHERE Id = [NodeId:]",
                hasTransaction, "NodeId", nodeId);
            // A missing node gives null, which the public getters pass on through their as casts.
            if (table.Rows.Count == 0)
                return null;

            var row = table.Rows[0];
            var nodeType = ToInt(row["NodeTypeID"]);
            var nodeSubType = ToInt(row["NodeSubTypeID"]);
            // File nodes return here through GetFile, which reads their content and base-language
            // texts but never their sub-nodes.
            if (nodeType == (int)NodeTypes.File)
                return GetFile(nodeId, true, hasTransaction);

            // CreateObject builds the typed object and its type-specific values. The common Node
            // columns are set afterwards, so every kind of object gets them the same way.
            var obj = CreateObject(nodeId, nodeType, nodeSubType, asChannel, hasTransaction);
            obj.ID = nodeId;
            obj.NodeType = nodeType;
            obj.NodeSubType = nodeSubType;
            obj.InternalName = ToText(row["InternalName"]);
            obj.Status = ToInt(row["Status"]);
            obj.DialDefined = ToInt(row["DialDefined"]);
            // Unlike a file's texts, an object's texts are read in the caller's language.
            obj.LangDepInfos = GetLangDepInfos(nodeId, langId, hasTransaction);

            // Each sub-node is read with the same language and transaction. asChannel is true when
            // the parent is a Module, so plain geometries directly below a module become Channel
            // objects.
            foreach (var sub in GetSubNodes(nodeId, hasTransaction))
            {
                var child = ReadObject(sub.Id, langId, hasTransaction, obj is Module);
                // A child is null when its Node row is missing; only a Group still keeps an entry
                // for it.
                if (child != null)
                    child.SortNo = sub.SortNo;
                // A Group keeps every child, null included, in ContentList together with its
                // SortNo. Other parents go through Attach, which drops any child it has no place
                // for.
                if (obj is Group group)
                    group.ContentList.Add(new GroupContent { Content = child, SortNo = sub.SortNo });
                else
                    Attach(obj, child);
            }

            return obj;
        }

        private BasicObject CreateObject(int nodeId, int nodeType, int nodeSubType, bool asChannel, bool hasTransaction)
        {
            DataRow Values(string sql)
            {
                var values = Query(sql, hasTransaction, "NodeId", nodeId);
                return values.Rows.Count > 0 ? values.Rows[0] : null;
            }

            // Types with a class of their own return from this switch; every other node type falls
            // through to the geometry branches below.
            switch ((NodeTypes)nodeType)
            {
                case NodeTypes.Luminaire:
                    var luminaire = Values("SELECT Manufacturer, Ean, InternalIdentifier, LumDistType, ProductTypeID, ArticleInfoID, IkRating, UpdateGUID, LastModified, M4DFileID FROM Luminaire WHERE NodeID = [NodeId:]");
                    // When M4DFileID reads as 0, M4D stays null; otherwise the M4D file is read in
                    // full, content included. LastModified is taken only when the column holds a
                    // DateTime, and is default(DateTime) otherwise.
                    var m4dFileId = ToInt(luminaire?["M4DFileID"]);
                    return new Article
                    {
                        Manufacturer = ToText(luminaire?["Manufacturer"]),
                        Ean = ToText(luminaire?["Ean"]),
                        InternalIdentifier = ToText(luminaire?["InternalIdentifier"]),
                        LumDistType = ToInt(luminaire?["LumDistType"]),
                        ProductTypeID = ToInt(luminaire?["ProductTypeID"]),
                        ArticleInfoID = ToInt(luminaire?["ArticleInfoID"]),
                        IkRating = ToText(luminaire?["IkRating"]),
                        UpdateGUID = ToText(luminaire?["UpdateGUID"]),
                        LastModified = luminaire?["LastModified"] is DateTime lastModified ? lastModified : default,
                        M4D = m4dFileId != 0 ? GetFile(m4dFileId, true, hasTransaction) : null,
                    };
                // These container classes read no columns of their own; what they hold arrives
                // through their sub-nodes.
                case NodeTypes.GeometricCombination: return new GeometryCombi();
                case NodeTypes.GeometryOptional: return new GeometryOptional();
                case NodeTypes.GeometryCombiOptional: return new GeometryCombiOptional();
                case NodeTypes.Application: return new LUMsearchApplication();
                case NodeTypes.DatabaseLabel: return new DatabaseLabel();
                case NodeTypes.Group: return new Group();
                case NodeTypes.MountingOptionals: return new MountingOptionals();
                case NodeTypes.Region: return new Region();
                case NodeTypes.DesignCategory: return new DesignCategory();
                case NodeTypes.ModificationCombination: return new ModificationCombi();
                case NodeTypes.Mounting:
                    // Both mounting types are read from the Mounting table; the mounting type's
                    // display name comes from GetMountingTypeName.
                    var mounting = Values("SELECT MountingType, RalnerenMountingType, DefaultDistance, MountingHeight FROM Mounting WHERE NodeID = [NodeId:]");
                    return new Mounting
                    {
                        MountingType = ToInt(mounting?["MountingType"]),
                        RalnerenMountingType = ToInt(mounting?["RalnerenMountingType"]),
                        DefaultDistance = ToDouble(mounting?["DefaultDistance"]),
                        MountingHeight = ToDouble(mounting?["MountingHeight"]),
                    };
                case NodeTypes.Spectrum:
                    return new Spectrum { Content = ToText(Values("SELECT Content FROM Spectrum WHERE NodeID = [NodeId:]")?["Content"]) };
                case NodeTypes.Modification:
                    // Only the referenced node's id is kept; that node itself is not read here.
                    return new Modification { ReferenceNodeId = ToInt(Values("SELECT ReferenceNodeID FROM Modification WHERE NodeID = [NodeId:]")?["ReferenceNodeID"]) };
                case NodeTypes.Accessory:
                    // The flux correction factor is read from the Accessory table along with Ean
                    // and AccessoryType.
                    var accessory = Values("SELECT AccessoryType, FluxCorrectionFactor, Ean FROM Accessory WHERE NodeID = [NodeId:]");
                    return new Accessory
                    {
                        Ean = ToText(accessory?["Ean"]),
                        AccessoryType = ToInt(accessory?["AccessoryType"]),
                        FluxCorrectionFactor = ToDouble(accessory?["FluxCorrectionFactor"]),
                    };
            }

            // The order of the checks decides the class. Lamp comes first, then Equipment or JEA,
            // then Module or LEDMODULE_IE (TotalLoad taken from the Equipment table), then the
            // photometric subtypes, and last a Channel below a module or a plain Geometry.
            Geometry geometry;
            // Because the lamp test comes first, a node of type Equipment with subtype BasicLamp
            // becomes a LampGeometry, not an Equipment.
            if (IsLamp(nodeType, nodeSubType))
            {
                // SELECT * means every column named below must exist in the Lamp table; the
                // DataRow indexer throws on an unknown column name.
                var lamp = Values("SELECT * FROM Lamp WHERE NodeID = [NodeId:]");
                geometry = new LampGeometry
                {
                    LampTypeID = ToInt(lamp?["LampTypeID"]),
                    EanGtin = ToText(lamp?["EanGtin"]),
                    LampData = new LampValues
                    {
                        Flux = ToDouble(lamp?["Flux"]),
                        Power = ToDouble(lamp?["Power"]),
                        ColorTemperature = ToText(lamp?["ColorTemperature"]),
                        ColorIndex = ToInt(lamp?["ColorIndex"]),
                        IsAbsolutePhotometry = ToInt(lamp?["IsAbsolutePhotometry"]) != 0,
                        CorrectionFactor = ToDouble(lamp?["CorrectionFactor"]),
                        Length = ToDouble(lamp?["Length"]),
                        Width = ToDouble(lamp?["Width"]),
                        Height = ToDouble(lamp?["Height"]),
                        Shape = ToInt(lamp?["Shape"]),
                        Efficacy = ToDouble(lamp?["Efficacy"]),
                        ILCOS = ToText(lamp?["ILCOS"]),
                        Zvei = ToText(lamp?["Zvei"]),
                        Manufacturer = ToText(lamp?["Manufacturer"]),
                        EnergyLabel = ToText(lamp?["EnergyLabel"]),
                        SocketType = ToText(lamp?["SocketType"]),
                        BeamAngle = ToDouble(lamp?["BeamAngle"]),
                        UtilityFrequency = ToDouble(lamp?["UtilityFrequency"]),
                        IntegratedBallast = ToInt(lamp?["IntegratedBallast"]) != 0,
                        RequiredBallast = ToText(lamp?["RequiredBallast"]),
                        LifeTime = ToDouble(lamp?["LifeTime"]),
                        Voltage = ToDouble(lamp?["Voltage"]),
                        IsHidden = ToInt(lamp?["IsHidden"]) != 0,
                    },
                };
            }
            else if (nodeSubType == (int)NodeSubTypes.Equipment || nodeType == (int)NodeTypes.Equipment || nodeType == (int)NodeTypes.JEA)
            {
                // Reached for nodes of subtype Equipment or of type Equipment or JEA that failed
                // the lamp test.
                var equipment = Values("SELECT NoLamps, TotalLoad, LampCanOverridePhotometry, Position, IsDefault, StandardLampID FROM Equipment WHERE NodeID = [NodeId:]");
                // StandardLampID is -1 when there is no Equipment row or the column is NULL, so a
                // stored 0 stays distinct from "no standard lamp".
                geometry = new Equipment
                {
                    Position = ToInt(equipment?["Position"]),
                    IsDefault = ToInt(equipment?["IsDefault"]) != 0,
                    StandardLampID = equipment == null || equipment["StandardLampID"] == DBNull.Value ? -1 : ToInt(equipment["StandardLampID"]),
                    NoLamps = ToInt(equipment?["NoLamps"]),
                    TotalLoad = ToDouble(equipment?["TotalLoad"]),
                    LampCanOverridePhotometry = ToInt(equipment?["LampCanOverridePhotometry"]) != 0,
                };
            }
            else if (nodeType == (int)NodeTypes.Module || nodeType == (int)NodeTypes.LEDMODULE_IE)
                geometry = new Module { TotalLoad = ToDouble(Values("SELECT TotalLoad FROM Equipment WHERE NodeID = [NodeId:]")?["TotalLoad"]) };
            else if (nodeSubType == (int)NodeSubTypes.PhotometricGeometry || nodeSubType == (int)NodeSubTypes.LEOGeometry)
                geometry = new PhotometricGeometry();
            else
                geometry = asChannel ? new Channel() : new Geometry();

            // Every geometry kind, lamps, equipment, modules and channels included, then takes its
            // size, shapes, colour and TALSALIO file from the Geometry table. Without a row these
            // keep their defaults.
            var values = Values("SELECT * FROM Geometry WHERE NodeID = [NodeId:]");
            if (values != null)
            {
                geometry.SizeX = ToDouble(values["SizeX"]);
                geometry.SizeY = ToDouble(values["SizeY"]);
                geometry.SizeZ = ToDouble(values["SizeZ"]);
                geometry.Shape2D = ToInt(values["Shape2D"]);
                geometry.Shape3D = ToInt(values["Shape3D"]);
                geometry.Color = ToInt(values["Color"]);
                var talsalioFileId = ToInt(values["TalsalioFileID"]);
                // A TalsalioFileID read as 0 leaves TALSALIO unset; otherwise the file is read
                // with its bytes.
                if (talsalioFileId != 0)
                    geometry.TALSALIO = GetFile(talsalioFileId, true, hasTransaction);
                // Only photometric geometries take the photometry columns of the same row.
                if (geometry is PhotometricGeometry surface)
                {
                    surface.LumDistType = ToInt(values["LumDistType"]);
                    surface.LDCRotation = ToDouble(values["LDCRotation"]);
                    surface.LampCanOverridePhotometry = ToInt(values["LampCanOverridePhotometry"]) != 0;
                    surface.Emergency = ToInt(values["Emergency"]) != 0;
                    // The stored integer is cast straight to OverrideModelGeometryEnum.
                    surface.OverrideModelGeometryEnum = (OverrideModelGeometryEnum)ToInt(values["OverrideModelGeometry"]);
                    surface.ModX = new Modifier { Displacement = ToDouble(values["DisplacementX"]) };
                    surface.ModY = new Modifier { Displacement = ToDouble(values["DisplacementY"]) };
                    surface.ModZ = new Modifier { Displacement = ToDouble(values["DisplacementZ"]) };
                    // The four heights are for the C0, C90, C180 and C270 half-planes, each read
                    // from its own column.
                    surface.CHeights = new CHeights
                    {
                        HeightC0 = ToDouble(values["HeightC0"]),
                        HeightC90 = ToDouble(values["HeightC90"]),
                        HeightC180 = ToDouble(values["HeightC180"]),
                        HeightC270 = ToDouble(values["HeightC270"]),
                    };
                }
            }

            return geometry;
        }

        /// <summary>Puts a child object where its parent keeps that kind of object.</summary>
        private static void Attach(BasicObject parent, BasicObject child)
        {
            // The first matching case wins, and LampGeometry, Equipment, Module,
            // PhotometricGeometry and Channel all derive from Geometry. So a Channel under a
            // parent that is not a Module falls to the Geometry case. A child with no case for its
            // parent, such as a Region under a Geometry, is dropped.
            switch (child)
            {
                case null:
                    return;
                // The file goes into Files only when the parent is a BasicFilesObject; image files
                // also fill picture slots.
                case File file:
                    (parent as BasicFilesObject)?.Files.Add(file);
                    // Example: three images under an Accessory set Picture and Picture2, and the
                    // third fills no slot. An Article or LUMsearchApplication takes only its first
                    // image as Picture.
                    if (file.NodeSubType == (int)FileSubType.Image)
                    {
                        if (parent is Article article && article.Picture == null)
                            article.Picture = file;
                        else if (parent is Accessory accessory)
                        {
                            if (accessory.Picture == null) accessory.Picture = file;
                            else if (accessory.Picture2 == null) accessory.Picture2 = file;
                        }
                        else if (parent is LUMsearchApplication application && application.Picture == null)
                            application.Picture = file;
                    }

                    return;
                // A module's channels go to Channels, not to Geometries.
                case Channel channel when parent is Module module:
                    module.Channels.Add(channel);
                    return;
                case Geometry geometry:
                    // An Article parent is checked first. A geometry whose parent is none of these
                    // four kinds is not kept.
                    if (parent is Article a) a.Geometries.Add(geometry);
                    else if (parent is Geometry g) g.Geometries.Add(geometry);
                    else if (parent is GeometryOptional o) o.Geometries.Add(geometry);
                    else if (parent is GeometryCombi c) c.Geometries.Add(geometry);
                    return;
                case GeometryOptional optional:
                    if (parent is Article oa) oa.GeometryOptionals.Add(optional);
                    else if (parent is Geometry og) og.GeometryOptionals.Add(optional);
                    else if (parent is GeometryCombi oc) oc.GeometryOptionals.Add(optional);
                    return;
                case GeometryCombi combi:
                    if (parent is Article ca) ca.GeometryCombis.Add(combi);
                    else if (parent is GeometryCombi cc) cc.GeometryCombis.Add(combi);
                    else if (parent is GeometryCombiOptional co) co.GeometryCombis.Add(combi);
                    return;
                case GeometryCombiOptional combiOptional:
                    if (parent is Article coa) coa.GeometryCombiOptionals.Add(combiOptional);
                    else if (parent is GeometryCombi coc) coc.GeometryCombiOptionals.Add(combiOptional);
                    return;
                case LUMsearchApplication lumSearchApplication when parent is Article applicationArticle:
                    applicationArticle.LUMSearchApplications.Add(lumSearchApplication);
                    return;
                case Mounting mounting when parent is Article mountingArticle:
                    // Only the first Mounting below an article is kept; later ones are ignored.
                    mountingArticle.MountingNode = mountingArticle.MountingNode ?? mounting;
                    return;
                // The same Mounting class goes into the Mountings list when its parent is a
                // MountingOptionals node, and nowhere under other parents.
                case Mounting optionalMounting when parent is MountingOptionals mountingOptionals:
                    mountingOptionals.Mountings.Add(optionalMounting);
                    return;
                case MountingOptionals optionals when parent is Article optionalsArticle:
                    // Unlike the mounting above, a later MountingOptionals child replaces an
                    // earlier one.
                    optionalsArticle.MountingOptionalsNode = optionals;
                    return;
                case Region region when parent is Article regionArticle:
                    regionArticle.Regions.Add(region);
                    return;
                case DesignCategory designCategory when parent is Article designArticle:
                    designArticle.DesignCategories.Add(designCategory);
                    return;
                case Spectrum spectrum:
                    // A later spectrum replaces an earlier one on the same lamp or accessory.
                    if (parent is LampGeometry lamp) lamp.SpectrumRef = spectrum;
                    else if (parent is Accessory spectrumAccessory) spectrumAccessory.SpectrumRef = spectrum;
                    return;
                // Groups reach here only from non-Group parents; a Group's own children were
                // already placed in its ContentList by ReadObject.
                case Group group when parent is BasicFilesObject groupOwner:
                    groupOwner.Groups.Add(group);
                    return;
                case Modification modification when parent is ModificationCombi modificationCombi:
                    modificationCombi.Modifications.Add(modification);
                    return;
            }
        }

        /// <summary>
        /// Returns the cached value when UseCatalogueCache is on and the key is present, else calls
        /// read. Null results are never stored, so a missing or wrongly typed node is read again on
        /// every call. Callers prefix keys by kind, so the cast to T meets the type that was stored
        /// under that key.
        /// </summary>
        private T ReadCached<T>(ObjectCache<string, object> cache, string key, Func<T> read, long limit)
            where T : class
        {
            if (UseCatalogueCache && cache.TryGet(key, out var cached))
                return (T)cached;
            var value = read();
            if (UseCatalogueCache && value != null)
                cache.Add(key, value, limit);
            return value;
        }

        #endregion

        #region Luminaires

        /// <summary>
        /// A luminaire with all it holds; kept in the article cache when UseCatalogueCache is on.
        /// A node that is no luminaire throws, as the callers catch it.
        /// </summary>
        public Article GetLuminaireUsingFileCache(int nodeId, int langId = 0)
        {
            // Example: node 42 in language 3 is cached under "42:3"; the same luminaire in another
            // language is read and cached separately.
            var key = nodeId + ":" + langId;
            if (UseCatalogueCache && _articleCache.TryGet(key, out var cached))
                return cached;
            // A missing node and a node of another type both throw here, and nothing is cached for
            // them.
            var article = ReadObject(nodeId, langId, false) as Article
                ?? throw new ArgumentException("Node " + nodeId + " is no luminaire.", nameof(nodeId));
            if (UseCatalogueCache)
                _articleCache.Add(key, article, ArticleCacheLimit);
            return article;
        }

        /// <summary>A luminaire read afresh (not from the cache), ready to be written as ULD.</summary>
        public Article GetUldReadyLuminaire(int nodeId, int langId) => ReadObject(nodeId, langId, false) as Article;

        /// <summary>A luminaire whatever its status (also an incomplete one).</summary>
        public Article GetIncompleteLuminaire(int nodeId) => ReadObject(nodeId, 0, false) as Article;

        /// <summary>The ids (column ArticleNodeID) of the luminaires that do not have the given status.</summary>
        public DataTable GetLuminaireTableWithoutStatus(ArticleStatus status, bool hasTransaction = false) =>
            Query("SELECT Id AS ArticleNodeID FROM Node WHERE NodeTypeID = [NodeType:] AND Status <> [Status:] ORDER BY Id",
                hasTransaction, "NodeType", (int)NodeTypes.Luminaire, "Status", (int)status);

        #endregion

        #region Lamps, equipment, modules

        /// <summary>The lamps of the catalogue (columns ID, InternalName, NodeTypeID, NodeSubTypeID).</summary>
        public DataTable GetLampList(int langId, bool onlyUsed = false, bool hasTransaction = false)
        {
            // The same lamp rule as IsLamp, written in SQL.
            var sql = "SELECT Id AS ID, InternalName, NodeTypeID, NodeSubTypeID FROM Node WHERE (NodeSubTypeID = [BasicLamp:] OR (NodeTypeID = [LedType:] AND NodeSubTypeID = [SourceType:]))";
            // Keeps only lamps that appear as ChildID in NodeList, that is lamps hung below some
            // node.
            if (onlyUsed)
                sql += " AND Id IN (SELECT ChildID FROM NodeList)";
            return Query(sql + " ORDER BY Id", hasTransaction, "BasicLamp", (int)NodeSubTypes.BasicLamp,
                "LedType", (int)NodeTypes.LED_IE, "SourceType", (int)NodeSubTypes.SourceWithEmittingSurface);
        }

        /// <summary>
        /// A node that is no LampGeometry gives null rather than throwing, and nothing is cached
        /// for it.
        /// </summary>
        public LampGeometry GetLampUsingFileCache(int nodeId, int langId = 0, bool hasTransaction = false) =>
            ReadCached(_itemCache, "lamp:" + nodeId + ":" + langId, () => ReadObject(nodeId, langId, hasTransaction) as LampGeometry,
                ItemCacheLimit);

        /// <summary>
        /// Equipment shares the item cache with lamps and modules; the "equipment:" prefix keeps
        /// its keys apart.
        /// </summary>
        public Equipment GetEquipmentGeometry(int nodeId, int langId = 0, bool hasTransaction = false) =>
            ReadCached(_itemCache, "equipment:" + nodeId + ":" + langId, () => ReadObject(nodeId, langId, hasTransaction) as Equipment,
                ItemCacheLimit);

        /// <summary>
        /// The module itself is read as a top object, but plain geometries directly below it come
        /// back as Channels in its Channels list.
        /// </summary>
        public Module GetModule(int nodeId, int langId = 0, bool hasTransaction = false) =>
            ReadCached(_itemCache, "module:" + nodeId + ":" + langId, () => ReadObject(nodeId, langId, hasTransaction) as Module,
                ItemCacheLimit);

        /// <summary>The ids of every lamp below a luminaire, each once, in the order of the tree.</summary>
        public List<int> SearchLampNodes(int articleNodeId)
        {
            // The walk is depth first in GetSubNodes order. The start node itself is never tested
            // as a lamp.
            var result = new List<int>();
            var visited = new HashSet<int>();
            void Walk(int nodeId)
            {
                foreach (var sub in GetSubNodes(nodeId))
                {
                    // visited makes a node shared by several branches count and be walked once. A
                    // lamp's own subtree is still walked, so lamps below lamps are found too.
                    if (!visited.Add(sub.Id))
                        continue;
                    if (IsLamp(sub.NodeType, sub.NodeSubType))
                        result.Add(sub.Id);
                    Walk(sub.Id);
                }
            }

            Walk(articleNodeId);
            return result;
        }

        /// <summary>
        /// The design category is read with base-language texts (langId 0).
        /// </summary>
        public DesignCategory GetDesignCategory(int nodeId) => ReadObject(nodeId, 0, false) as DesignCategory;

        #endregion

        #region Catalogue

        /// <summary>The label of the catalogue (its DatabaseLabel node), or null.</summary>
        public DatabaseLabel GetDatabaseLabel()
        {
            // With several DatabaseLabel nodes, ORDER BY Id makes the lowest id the label read.
            var table = Query("SELECT Id FROM Node WHERE NodeTypeID = [NodeType:] ORDER BY Id", false, "NodeType", (int)NodeTypes.DatabaseLabel);
            return table.Rows.Count > 0 ? ReadObject(ToInt(table.Rows[0][0]), 0, false) as DatabaseLabel : null;
        }

        /// <summary>The manufacturer information of the catalogue, one row per language (LanguageID 0: the base values).</summary>
        public List<ManufacturerInfo> GetManufacturerInfoList(bool hasTransaction = false)
        {
            // The ORDER BY puts each id's rows together with the lowest language first, as the
            // grouping below relies on.
            var table = Query("SELECT ID, LanguageID, Name, Mail, Url, Adress, DBVersion, LogoFileID FROM ManufacturerInfo ORDER BY ID, LanguageID", hasTransaction);
            var result = new List<ManufacturerInfo>();
            foreach (var rows in table.Rows.Cast<DataRow>().GroupBy(row => ToInt(row["ID"])))
            {
                // The base row is the LanguageID 0 row, else the group's first row, the lowest
                // language.
                var baseRow = rows.FirstOrDefault(row => ToInt(row["LanguageID"]) == 0) ?? rows.First();
                var info = new ManufacturerInfo
                {
                    ID = rows.Key,
                    Name = ToText(baseRow["Name"]),
                    Mail = ToText(baseRow["Mail"]),
                    Url = ToText(baseRow["Url"]),
                    Adress = ToText(baseRow["Adress"]),
                    DbVersion = ToText(baseRow["DBVersion"]),
                };
                // DbVersionText gets an entry for every language row, the base one under key 0.
                foreach (var row in rows)
                    info.DbVersionText[ToInt(row["LanguageID"])] = ToText(row["DBVersion"]);
                // The logo comes from the base row and is read with its content.
                var logoId = ToInt(baseRow["LogoFileID"]);
                if (logoId != 0)
                    info.Logo = GetFile(logoId, true, hasTransaction);
                result.Add(info);
            }

            return result;
        }

        /// <summary>The name of a mounting type in a language, the base name (LanguageID 0) where it has none.</summary>
        public string GetMountingTypeName(int mountingType, int dialDefined, int langId, bool hasTransaction = false)
        {
            // ORDER BY LanguageID DESC puts the requested language before 0. Example: with rows
            // for languages 0 and 2 and langId 2, the language-2 label is returned. With only the
            // 0 row the base label is returned; with no row, an empty string.
            var table = Query("SELECT LanguageID, Label FROM MountingType WHERE ID = [MountingType:] AND DialDefined = [DialDefined:] AND (LanguageID = [LangId:] OR LanguageID = 0) ORDER BY LanguageID DESC",
                hasTransaction, "MountingType", mountingType, "DialDefined", dialDefined, "LangId", langId);
            return table.Rows.Count > 0 ? ToText(table.Rows[0]["Label"]) : string.Empty;
        }

        #endregion

        #region Accessories and modifications

        /// <summary>
        /// Keeps the ids of direct sub-nodes of one type, in GetSubNodes order.
        /// </summary>
        private List<int> SubNodeIds(int nodeId, NodeTypes nodeType) =>
            GetSubNodes(nodeId).Where(node => node.Type == nodeType).Select(node => node.Id).ToList();

        /// <summary>The accessory combinations that can be chosen for a luminaire.</summary>
        public List<int> GetAccessoryCombinationsFromSelectedLuminaire(int articleNodeId) =>
            SubNodeIds(articleNodeId, NodeTypes.AccessoryCombination);

        /// <summary>
        /// Lists only direct Accessory children of the combination.
        /// </summary>
        public List<int> GetAccessoriesFromCombination(int accessoryCombinationId) =>
            SubNodeIds(accessoryCombinationId, NodeTypes.Accessory);

        /// <summary>
        /// The modification a combination (or one accessory of it) makes to a luminaire: the
        /// modification node below the combination (or accessory) that is also below the luminaire,
        /// else the first one below the combination (or accessory); 0 where there is none.
        /// </summary>
        public int GetModificationNodeId(int articleNodeId, int accessoryCombinationId, int accessoryId = 0)
        {
            // A non-zero accessoryId takes precedence over the combination as the owner searched.
            var owner = accessoryId != 0 ? accessoryId : accessoryCombinationId;
            var modifications = SubNodeIds(owner, NodeTypes.Modification);
            // Example: the owner has modifications 11 and 12, and only 12 has the luminaire among
            // its top nodes. The concatenation is 12, 11, 12, so 12 is returned. With no match it
            // is 11, and with no modifications FirstOrDefault gives 0.
            var ofArticle = modifications.Where(id => GetTopNodes(id).Any(node => node.Id == articleNodeId)).ToList();
            return ofArticle.Concat(modifications).FirstOrDefault();
        }

        /// <summary>
        /// The modification is read with base-language texts (langId 0).
        /// </summary>
        public Modification GetModification(int modificationNodeId) => ReadObject(modificationNodeId, 0, false) as Modification;

        /// <summary>The modifications that go with a modification (those below its modification combination nodes).</summary>
        public ModificationCombi GetModificationCombi(int modificationNodeId)
        {
            // The ID is the modification's own node id, not a combination node's.
            var combi = new ModificationCombi { ID = modificationNodeId };
            // The modifications of every ModificationCombination below are appended in order, with
            // no duplicates removed.
            foreach (var id in SubNodeIds(modificationNodeId, NodeTypes.ModificationCombination))
                if (ReadObject(id, 0, false) is ModificationCombi found)
                    combi.Modifications.AddRange(found.Modifications);
            return combi;
        }

        /// <summary>
        /// A node that is no Accessory gives null.
        /// </summary>
        public Accessory GetAccessory(int accessoryNodeId, int langId = 0) => ReadObject(accessoryNodeId, langId, false) as Accessory;

        #endregion
    }
}
