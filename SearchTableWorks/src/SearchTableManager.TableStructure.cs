/*
 * Builds the search tables for a photometry database, stores them as zipped XML per language, and
 * creates the database tables they rely on. The background worker handler checks the chosen
 * languages, writes a DatabaseInfo.json label file, then goes through article or lamp ids, writing
 * rows and reporting progress while folding each row's result into e.Result. When at least one row
 * was saved, the in-memory _table is saved for each usable language as an XML schema file and an
 * XML data file, packed into one zip beside the database. The table, index and drop helpers each
 * open their own transaction on the given OleDatabaseAccess. They report NonQueryResult values
 * rather than throwing, except for a null argument.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Text;
using Landeno.Data.OleDatabases;
using Landeno.Infrastructure.Logging;
using Dial.IO;
using Landeno.PhotometrySuite.Analytics;
using Landeno.PhotometrySuite.Analytics.DataInterface;
using Landeno.PhotometrySuite.Common;
using Landeno.PhotometrySuite.Core;
using Landeno.PhotometrySuite.Import;
using ImageProcessor.Common.Exceptions;
using MyProfiler;
using Newtonsoft.Json;
using SearchTableWorksEnums;
using SearchTableWorksModel;
using Structure;
using StructureEnums;
using ZipDeCompressor;
using Type = System.Type;
using File = System.IO.File;

namespace SearchTableWorks
{
	public partial class SearchTableManager:IDisposable
	{
		/// <summary>
		/// Returns an empty list when the connection is not open, and null when the query or a
		/// conversion throws, so callers can tell a failure from "no languages".
		/// </summary>
		public List<int> GetUsedLanguageList()
		{
			var langIdList = new List<int>();

			var state = _oleDatabaseAccess.State;

			try
			{
				if (_oleDatabaseAccess.State == ConnectionState.Open)
				{
					// Each row's first column is read as a language id and cast to int.
					var langIdTabel = _oleDatabaseAccess.ExecuteDBQuery(SqlCommands.GetUsedLanguages, null, false);
					foreach (DataRow row in langIdTabel.Rows)
						if (row.ItemArray.Length > 0)
							langIdList.Add((int) (row[0] ?? -1));
				}
			}
			catch
			{
				langIdList = null;
			}

			return langIdList;
		}

		public bool WriteLanguageDependendXmlTable( int lcid, bool overrideExistent)
		{
			// With per-language search databases, the connection is looked up by lcid; otherwise
			// the shared connection is used.
			if (_useSearchTablesDxbs)
				return WriteLanguageDependendXmlTable(_langDepAccesses[lcid], lcid, overrideExistent);
			return WriteLanguageDependendXmlTable(_oleDatabaseAccess, lcid, overrideExistent);
		}

		public bool WriteLanguageDependendXmlTable(OleDatabaseAccess oleDatabaseAccess, int lcid, bool overrideExistent)
		{
			var status = false;
			// Nothing is written to disk for a language other than the loaded LangId, or when no
			// table is loaded; PreFilterDbTable runs instead, and anything but Failure counts as
			// success.
			if (lcid != LangId || _table == null)				
				return PreFilterDbTable(oleDatabaseAccess, lcid) != QueryResult.Failure;
			
			var xmlSchemaPath = string.Empty;
			var xmlTablePath = string.Empty;

			try
			{
				// The table name is stored in the schema and the XML, and ReadXmlSchema later
				// restores it from there.
				_table.TableName = string.Format(_searchTableName, lcid);
				xmlSchemaPath = Path.Combine(Path.GetTempPath(), string.Format(_xmlSchemaFileName, lcid));
				_table.WriteXmlSchema(xmlSchemaPath);

				// Schema and data go to separate temp files so that both can be packed into one
				// zip.
				xmlTablePath = Path.Combine(Path.GetTempPath(), string.Format(_xmlTableFileName, lcid));
				_table.WriteXml(xmlTablePath);
				var filePath = Path.Combine(Path.GetDirectoryName(DbPath), string.Format(_zipFileName, lcid));
				// An existing zip is kept unless overrideExistent is set, and the method still
				// reports success in that case.
				if (overrideExistent || !File.Exists(filePath))
					DeCompressor.CompressToFile(filePath, new List<string> {xmlSchemaPath, xmlTablePath});

				status = true;
			}
			catch (Exception ex) 
			{
				_logger.Error(ex, "Creating searchtable zips failed");
				status = false;
			}
			finally
			{
				// The temp files are removed whether or not compression succeeded.
				File.Delete(xmlSchemaPath);
				File.Delete(xmlTablePath);
			}
			
			return status;
		}
		
		public bool ReadLanguageDependendXmlTable(int lcid)
		{
			var status = false;

			// _table is replaced before any file is checked, so on every false return it is left
			// as an empty table.
			_table = new DataTable();			
			var path = Path.GetDirectoryName(DbPath);
			List<string> xmlPaths;
			var filePath = Path.Combine(path, string.Format(_zipFileName, lcid));
			// The zip is extracted into the database's own directory, and the files are then found
			// by their formatted names.
			if (DeCompressor.DecompressToDirectory(filePath, path, out xmlPaths))
			{
				var xmlSchemaPath = Path.Combine(path, string.Format(_xmlSchemaFileName, lcid));
				if (File.Exists(xmlSchemaPath))
				{
					try
					{
						// The schema is read first so that columns exist with their types before
						// ReadXml loads the rows.
						_table.ReadXmlSchema(xmlSchemaPath);
						var xmlTablePath = Path.Combine(path, string.Format(_xmlTableFileName, lcid));
						if (File.Exists(xmlTablePath))
						{
							_table.ReadXml(xmlTablePath);
							// The extracted XML files are deleted only after both have loaded
							// without error.
							File.Delete(xmlSchemaPath);
							File.Delete(xmlTablePath);
							status = true;
						}
					}
					catch
					{
						status = false;
					}
				}
			}

			return status;
		}

		/// <summary>
		/// Builds a DataTable-style filter and a sort order for one entry. For example, part Tank,
		/// category X and value 2.5 give "ProductPart = 'Tank' AND Category = 'X' AND NumericValue
		/// = 2.5" and "NumericValue ASC". The string form of entry.Part and entry.Category is used
		/// as it is.
		/// </summary>
		private static void CreateSearchSortString(SearchTableEntry entry, out string searchString, out string sortString)
		{
			var sort = string.Empty;

			var strBuilder = new StringBuilder();
			strBuilder.Append("ProductPart").Append(" = '");
			strBuilder.Append(entry.Part);
			strBuilder.Append("' ");
			strBuilder.Append("AND ");
			strBuilder.Append("Category").Append(" = '");
			strBuilder.Append(entry.Category);
			strBuilder.Append("' ");
			strBuilder.Append("AND ");

			// A value clause is added only for double, string and int values, and each one targets
			// a different column.
			switch (entry.Value.GetType().ToString())
			{
				case "System.Double":
					strBuilder.Append("NumericValue").Append(" = ");
					// Invariant culture keeps the decimal point as '.' whatever the thread culture
					// is.
					strBuilder.Append(Convert.ToString(entry.Value, System.Globalization.CultureInfo.InvariantCulture));
					sort = "NumericValue ASC";
					break;
				case "System.String":
					strBuilder.Append("Value").Append(" = '");
					// Single quotes are doubled so that the value cannot end the quoted literal.
					strBuilder.Append(entry.Value.ToString().Replace("'", "''"));
					strBuilder.Append("'");
					sort = "Value ASC";
					break;
				case "System.Int32":
					strBuilder.Append("Id").Append(" = ");
					strBuilder.Append(entry.Value.ToString());
					sort = "Id ASC";
					break;
			}

			searchString = strBuilder.ToString();
			sortString = sort;
		}

		/// <summary>
		/// The ArticleNodeId index is created only after the table was created; the status of each
		/// step is logged.
		/// </summary>
		private NonQueryResult CreateSearchTableStructure(OleDatabaseAccess oleDatabaseAccess, bool overwrite)
		{
			var status = CreateTable(oleDatabaseAccess, _searchTableDbName, _searchTableFields, overwrite);
			_logger.Info(status.ToString());
			if (status == NonQueryResult.Success)
			{
				_logger.Info("Creating index");
				status = CreateIndex(oleDatabaseAccess, _searchTableDbName, "ArticleNodeId");
			}

			_logger.Info(status.ToString());
			return status;
		}
		
		/// <summary>
		/// Returns Error when the connection is closed, when the table is missing, or when the
		/// CREATE INDEX statement fails and is rolled back. It returns Failure only when the checks
		/// before it throw. The index name is always IDX.
		/// </summary>
		private NonQueryResult CreateIndex(OleDatabaseAccess oleDatabaseAccess, string tableName, string columnName)
		{
			var status = NonQueryResult.Error;

			try
			{
				if (oleDatabaseAccess.State == ConnectionState.Open && DoesTableExist(oleDatabaseAccess, tableName))
				{
					oleDatabaseAccess.BeginTransaction();
					try
					{
						oleDatabaseAccess.ExecuteDBNonQuery("CREATE INDEX IDX ON " + tableName + " (" + columnName + ")", null, true);
						oleDatabaseAccess.EndTransaction();

						status = NonQueryResult.Success;
					}
					catch (Exception ex)
					{
						_logger.Error(ex, "Creating index in database failed");
						oleDatabaseAccess.RollBackTransaction();
						status = NonQueryResult.Error;
					}
				}
			}
			catch (Exception ex)
			{
				_logger.Error(ex, "Creating index failed");
				status = NonQueryResult.Failure;
			}

			return status;
		}
		
		/// <summary>
		/// Overwriting drops the table first. Without overwriting, the table is created only if it
		/// is absent; otherwise Error is returned and nothing is run.
		/// </summary>
		private NonQueryResult CreateTable(OleDatabaseAccess oleDatabaseAccess, string tableName, IList<KeyValuePair<string, string>> fields, bool overrideExistent)
		{
			if (fields == null)
			{
				throw new ArgumentNullException("fields");
			}

			var status = NonQueryResult.Error;

			try
			{
				if (oleDatabaseAccess.State == ConnectionState.Open)
				{
					if (overrideExistent)
					{
						status = DropTable(oleDatabaseAccess, tableName);
					}

					// DropTable returns Error for a missing table, and that still allows creation;
					// only a Failure from the drop stops it.
					if (overrideExistent && status != NonQueryResult.Failure || !overrideExistent && !DoesTableExist(oleDatabaseAccess, tableName))
					{
						oleDatabaseAccess.BeginTransaction();
						
						try
						{
							var strBuilder = new StringBuilder();

							strBuilder.Append("CREATE TABLE ");
							strBuilder.Append(tableName);
							strBuilder.Append(" ( ");

							var fieldsCount = fields.Count;
							for (var i = 0; i < fieldsCount; i++) 
							{
								// Each column name gets brackets and is followed by its type. For
								// example, fields (Id, INTEGER) and (Value, TEXT(255)) give
								// "CREATE TABLE T ( [Id] INTEGER, [Value] TEXT(255) );".
								if (!fields[i].Key.Trim().StartsWith("[")) strBuilder.Append("[");
								strBuilder.Append(fields[i].Key);
								if (!fields[i].Key.Trim().EndsWith("] ")) strBuilder.Append("] ");
								strBuilder.Append(fields[i].Value);
								if (i < fieldsCount - 1) strBuilder.Append(", ");
							}

							strBuilder.Append(" );");

							oleDatabaseAccess.ExecuteDBNonQuery(strBuilder.ToString(), null, true);
							oleDatabaseAccess.EndTransaction();

							status = NonQueryResult.Success;
						}
						catch (Exception ex)
						{
							_logger.Error(ex, "Failed to create structure in database");
							oleDatabaseAccess.RollBackTransaction();
							status = NonQueryResult.Failure;
						}
					}
				}
			}
			catch (Exception ex)
			{
				_logger.Error(ex, "Failed to create structure");
				status = NonQueryResult.Failure;
			}

			return status;
		}
		
		/// <summary>
		/// All deletes run in one transaction with one parameter object that is reused, and an
		/// exception rolls back all of them. An empty id list commits an empty transaction and
		/// returns Success.
		/// </summary>
		private NonQueryResult DeleteEntries(IEnumerable<int> articleIds)
		{
			if (articleIds == null)
			{
				throw new ArgumentNullException("articleIds");
			}

			var status = NonQueryResult.Error;

			try
			{
				if (_oleDatabaseAccess.State == ConnectionState.Open)
				{
					var paramcoll = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
					{
						new OleDatabaseCommandParameter("ArtID:", OleDbType.Integer, 0)
					};

					_oleDatabaseAccess.BeginTransaction();

					foreach (var id in articleIds)
					{
						paramcoll["ArtID:"].Value = id;
						_oleDatabaseAccess.ExecuteDBNonQuery(SqlCommands.DeleteSearchTableEntries, paramcoll, true);
					}

					_oleDatabaseAccess.EndTransaction();

					status = NonQueryResult.Success;
				}
			}
			catch
			{
				_oleDatabaseAccess.RollBackTransaction();
				status = NonQueryResult.Failure;
			}

			return status;
		}
		
		/// <summary>
		/// Returns Error when the connection is closed or the table does not exist; a DROP that
		/// throws is rolled back and returns Failure.
		/// </summary>
		private NonQueryResult DropTable(OleDatabaseAccess oleDatabaseAccess, string tableName)
		{
			var status = NonQueryResult.Error;

			try
			{
				if (oleDatabaseAccess.State == ConnectionState.Open && DoesTableExist(oleDatabaseAccess, tableName))
				{
					try
					{
						oleDatabaseAccess.BeginTransaction();

						oleDatabaseAccess.ExecuteDBNonQuery(string.Format("DROP TABLE {0}", tableName), null, true);
						oleDatabaseAccess.EndTransaction();

						status = NonQueryResult.Success;
					}
					catch (Exception ex)
					{
						_logger.Error(ex, "Failed to drop table in database");
						oleDatabaseAccess.RollBackTransaction();
						
						status = NonQueryResult.Failure;
					}
				}
			}
			catch (Exception ex) 
			{
				_logger.Error(ex, "Failed to drop table");
				status = NonQueryResult.Failure;
			}

			return status;
		}

		/// <summary>
		/// Collects the ArticleNodeID of every row of the luminaire table. A null table leaves the
		/// status at Error with an empty list.
		/// </summary>
		private QueryResult GetArticleNodeIdListForTableBuilding(out List<int> idList)
		{
			var status = QueryResult.Error;
			idList = new List<int>();

			try
			{
				var table = _dba.GetLuminaireTableWithoutStatus(ArticleStatus.IncompleteArticle, true);

				if (table != null)
				{
					foreach (DataRow row in table.Rows)
					{
						idList.Add(Convert.ToInt32(row["ArticleNodeID"]));
					}

					status = QueryResult.Success;
				}
			}
			catch
			{
				status = QueryResult.Failure;
			}

			return status;
		}
		
		/// <summary>
		/// Maps the product part to the node subtype of its lamp group, then returns the index of
		/// each group with that subtype. A part that is not mapped matches groups whose subtype
		/// equals Invalid.
		/// </summary>
		private static List<int> GetGroupIndex(LampGeometry lamp, ProductParts productParts)
		{
			var type = NodeSubTypes.Invalid;

			switch (productParts)
			{
				case ProductParts.Tank: type = NodeSubTypes.GLGI; break;
				case ProductParts.Heatsink: type = NodeSubTypes.GLGH; break;
				case ProductParts.Fitting: type = NodeSubTypes.GLGF; break;
				case ProductParts.Holder: type = NodeSubTypes.GLGHo; break;
				case ProductParts.Ballast: type = NodeSubTypes.GLGB; break;
				case ProductParts.Accessory: type = NodeSubTypes.GLGA; break;
				case ProductParts.Sub1: type = NodeSubTypes.GLGS1; break;
				case ProductParts.Sub2: type = NodeSubTypes.GLGS2; break;
				case ProductParts.Sub3: type = NodeSubTypes.GLGS3; break;
				case ProductParts.Sub4: type = NodeSubTypes.GLGS4; break;
			}
			var groupIndices = new List<int>();
			for (int i = 0, count = lamp.Groups.Count; i < count; i++)
				if (lamp.Groups[i].NodeSubType == (int) type)
					groupIndices.Add(i);

			return groupIndices;
		}

		/// <summary>
		/// Same matching as the lamp overload, but for the array and reflector parts of an
		/// article's groups.
		/// </summary>
		private static List<int> GetGroupIndex(Article art, ProductParts productParts)
		{
			var type = NodeSubTypes.Invalid;

			switch (productParts)
			{
				case ProductParts.ArrayProperties: type = NodeSubTypes.GAA; break;
				case ProductParts.ReflectorC0GammaPhi: type = NodeSubTypes.GRC0GP; break;
				case ProductParts.ReflectorCGammaPhi: type = NodeSubTypes.GRCGP; break;
				case ProductParts.ArrayC0GammaPhi: type = NodeSubTypes.GAC0GP; break;
				case ProductParts.ArrayCGammaPhi: type = NodeSubTypes.GACGP; break;
				case ProductParts.ArrayC0GammaGamma: type = NodeSubTypes.GAC0GG; break;
				case ProductParts.ArrayCGammaGamma: type = NodeSubTypes.GACGG; break;
				case ProductParts.CircularCIntensityReflector: type = NodeSubTypes.GRCI; break;
				case ProductParts.RectangularCIntensityReflector: type = NodeSubTypes.GRRI; break;
				case ProductParts.CircularCIntensityArray: type = NodeSubTypes.GAI; break;
				case ProductParts.ParabolicREIntensityArray: type = NodeSubTypes.GATRCIP; break;
				case ProductParts.ParabolicGammaCIntensityArray: type = NodeSubTypes.GAPMCDDG; break;
				case ProductParts.ParabolicTypeARChipTAPD: type = NodeSubTypes.GAPTAPD; break;
				case ProductParts.ParabolicTypeAPDValPlane: type = NodeSubTypes.GAPTAPPV; break;
				case ProductParts.ParabolicTypeAISChipTAPD: type = NodeSubTypes.GAPTAISPD; break;
				case ProductParts.ParabolicTypeAISPDValPlane: type = NodeSubTypes.GAPTAISPPV; break;
				case ProductParts.ParabolicTypeFVReflector: type = NodeSubTypes.GAPTFV; break;
				case ProductParts.ParabolicFocussettingInterpolation: type = NodeSubTypes.GAPFSI; break;
				case ProductParts.ParabolicTypeFVArray: type = NodeSubTypes.GAPTFVA; break;
				case ProductParts.ParabolicFocussettingExtrapolation: type = NodeSubTypes.GAPFSE; break;
			}
			var groupIndices = new List<int>();

			for (int i = 0, count = art.Groups.Count; i < count; i++)
				if (art.Groups[i].NodeSubType == (int) type)
					groupIndices.Add(i);

			return groupIndices;
		}

		/// <summary>
		/// Removes the languages the database lacks. It returns Failure when none remain or when
		/// language 0 is missing. In nag mode it returns NagModeAbort when only language 0 remains
		/// or any language was removed; otherwise the status stays Error. For example, chosen
		/// {0,7,9} with 9 missing gives used {0,7}, and in nag mode an error entry for 9 plus
		/// NagModeAbort.
		/// </summary>
		private NonQueryResult CheckIfLanguagesOK(IEnumerable<int> listLangsChosen, out List<int> listLangsUsed, bool nagMode)
		{
			var status = NonQueryResult.Error;
			var ilangtoremove = new List<int>();
			listLangsUsed = new List<int>(listLangsChosen);
			foreach (var ilang in listLangsChosen)
			{
				if (IsLangIdInDatabase(ilang)) continue;
				ilangtoremove.Add(ilang);
				listLangsUsed.Remove(ilang);
			}
			var errlang = -1;
			var errMsg = string.Empty;
			if (listLangsUsed.Count == 0)
			{
				errlang = -1000;
				errMsg = "No selected language supported!";
				status = NonQueryResult.Failure;
			}
			else if (!listLangsUsed.Contains(0))
			{
				errlang = -1000;
				errMsg = "Default Language NOT selected!";
				status = NonQueryResult.Failure;
			}
			else if (nagMode)
			{
				if (listLangsUsed.Count == 1 && listLangsUsed[0] == 0)
				{
					errlang = -1000;
					errMsg = "Only Default Language selected!";
					status = NonQueryResult.NagModeAbort;
				}

				if (ilangtoremove.Count > 0)
				{
					foreach (var i in ilangtoremove)
					{
						AddErrorToList(new EntryError(-1000, i, SearchCategories.General, ProductParts.General, null, string.Format("Language {0} not supported!", i), "->All Articles<-"));
					}
					status = NonQueryResult.NagModeAbort;
				}
			}

			// The summary error is added once, whichever branch set errMsg.
			if (errlang != -1)
				AddErrorToList(new EntryError(-1000, errlang, SearchCategories.General, ProductParts.General, null, errMsg, "->All Articles<-"));

			return status;
		}

		private bool WriteArticles(ICollection<int> ids, List<int> languageIds, IEnumerable<KeyValuePair<ProductParts, SearchCategories>> criteria, DoWorkEventArgs e, bool nagMode)
		{
			if (ids == null)
			{
				return false;
			}

			var idCount = ids.Count;
			var idRun = 0;
			var savedRow = false;
			// Articles with invalid photometries are skipped unless the Include0LumenArticles
			// setting has its flag set.
			var include0LumenArticles = _settings != null && _settings.ContainsKey("Include0LumenArticles") && _settings["Include0LumenArticles"].Flag;

            
			foreach (var id in ids)
			{
				// Cancelling through the token only stops the loop, while cancelling the worker
				// also sets e.Cancel.
				if (_cancellationToken != null && _cancellationToken.IsCancellationRequested)
					break;
				// Once every _compressionArticleInterval written articles, the connection is
				// reopened if the database file has reached 1536 MB. idRun grows only for written
				// articles, so skipped ids repeat the check.
				if (idRun % _compressionArticleInterval ==0 && new FileInfo(_dba.PathToDatabaseFile).Length / 1024.0 / 1024.0 >= 1536.0)
				{
					ReconnectDatabase();
					_isBigDatabase = true;
				}

				if (_backgroundWorker.CancellationPending)
				{
					e.Cancel = true;
					return savedRow;
				}
				
				TimeIt.Start("GetIncompleteLuminaire");
				var article = _dba.GetIncompleteLuminaire(id);
				// LDC contents are loaded before the null check, because LoadLdcContent returns
				// early for a null article.
				LoadLdcContent(article);
				if (article == null)
				{
					_logger.Error("Article: " + id + " is null and will not be added to the searchtable(s)!");
					FailedArticles.Add(new InvalidArticle(id.ToString(), string.Empty, string.Empty, "is null and will not be added to the searchtable(s)!"));
				}
                else if (article.ArticleInfoID < 0 || string.IsNullOrEmpty(article.InternalIdentifier))
                {
                    _logger.Error("Article: " + article.InternalIdentifier + " has an invalid article id or internal identifier and will not be added to the searchtable(s)!");
                    FailedArticles.Add(new InvalidArticle(article.InternalIdentifier, article.GetNumber(), article.GetName(), "has an invalid article id or internal identifier and will not be added to the searchtable(s)!"));
                }
				else if(!include0LumenArticles && ULDEngine.HasArticleInvalidPhotometries(article))                
				{
					_logger.Error("Article: " + article.InternalIdentifier + " has at least one invalid photometry and will not be added to the searchtable(s)!");
					FailedArticles.Add(new InvalidArticle(article.InternalIdentifier, article.GetNumber(), article.GetName(), "has at least one invalid photometry and will not be added to the searchtable(s)!"));
				}
				else
				{
					TimeIt.Stop("GetIncompleteLuminaire");
					TimeIt.Start("WriteArticleInSearchTable");
					var writeArticleSt = WriteArticleInSearchTable(article, languageIds, criteria, nagMode);
					if (writeArticleSt == NonQueryResult.Success)
						savedRow = true;
					TimeIt.Stop("WriteArticleInSearchTable");

					// Once NagModeAbort is stored, only a Failure replaces it; any other stored
					// result is replaced by the latest one. For example, Success, NagModeAbort,
					// Success ends as NagModeAbort, and a later Failure makes it Failure.
					if (e.Result is NonQueryResult)
					{
						if ((NonQueryResult) e.Result != NonQueryResult.NagModeAbort || writeArticleSt == NonQueryResult.Failure)
							e.Result = writeArticleSt;
					}

					// Progress counts written articles only; for example, 50 written of 200 ids
					// reports 25.
					_backgroundWorker.ReportProgress((int) (100 * (double) ++idRun / idCount));
				}
			}

			return savedRow;
		}

		/// <summary>
		/// Unlike WriteArticles, this reconnects every interval without checking the file size,
		/// including on the first lamp because idRun starts at 0.
		/// </summary>
		private bool WriteLamps(ICollection<int> ids, IEnumerable<int> languageIds, IEnumerable<KeyValuePair<ProductParts, SearchCategories>> criteria, DoWorkEventArgs e, bool nagMode)
		{
			if (ids == null)
			{
				return false;
			}

			var idCount = ids.Count;
			var idRun = 0;
			var savedRow = false;

			foreach (var id in ids)
			{
				if (_backgroundWorker.CancellationPending)
				{
					e.Cancel = true;
					return savedRow;
				}

				if (idRun % _compressionArticleInterval == 0)
				{
					ReconnectDatabase();
					_isBigDatabase = true;
				}

				// Lamps that come back null are skipped silently and do not advance idRun.
				var lamp = _dba.GetLampUsingFileCache(id);
				if (lamp != null)
				{
					// The lamp is written with -1 and the General category as its outer context.
					var result = WriteLampInSearchTable(-1, lamp, languageIds, criteria,
						SearchCategories.General, nagMode);

					if (result == NonQueryResult.Success)
						savedRow = true;

					// e.Result is merged by the same NagModeAbort rule as for articles.
					if (e.Result is NonQueryResult)
					{
						if ((NonQueryResult) e.Result != NonQueryResult.NagModeAbort || result == NonQueryResult.Failure)
							e.Result = result;
					}

					_backgroundWorker.ReportProgress((int) (100 * (double) ++idRun / idCount));
				}
			}

			return savedRow;
		}

		/// <summary>
		/// Fills in the missing binary LDC content of each light-emitting object from the file
		/// cache, so that later photometry checks see the data.
		/// </summary>
		private void LoadLdcContent(Article article)
		{
			if (article == null)
				return;

			var dataItems = ULDEngine.GetDataItems(article);
			if (dataItems != null && dataItems.Count > 0)
			{
				foreach (var dataItem in dataItems)
				{
					if (dataItem.LEOList != null && dataItem.LEOList.Count > 0)
					{
						foreach (var leo in dataItem.LEOList)
						{
							var file = leo.LightEmittingSurface.LDC;
                            try
                            {
                                if (file.BinaryContent == null)
                                {
                                    file.BinaryContent = _dba.GetFileContentUsingFileCache(file.FileContentID);
                                }
                            }
                            catch (Exception)
                            {
                                // The article's identifiers are logged and the exception is
                                // rethrown, which aborts the whole worker run.
                                _logger.Info("Exception occourd at the follwing article:\n" + "InternalIdentifier: " + article.InternalIdentifier + "; NodeId: " + article.ID + "; UpdateGUID: " + article.UpdateGUID);
                                throw;
                            }
						}
					}
				}
			}
		}

		private void m_BW_DoWork(object sender, DoWorkEventArgs e)
		{
			// Error stays the result when the argument is not a BwArgument or the language check
			// fails.
			e.Result = NonQueryResult.Error;

			if (!(e.Argument is BwArgument argument))
			{
				return;
			}

			// Only Failure stops the run; NagModeAbort still lets it go on.
			if (CheckIfLanguagesOK(argument.LangIdList, out var listLangsUsed, argument.NagMode) == NonQueryResult.Failure)
			{
				return;
			}

			_unimplementedCombinations.Clear();

			if (argument.IDList == null || argument.IDList.Count == 0)
			{
				e.Result = NonQueryResult.Failure;
				return;
			}

			// The info file and the row writers get the chosen language list, while the zips below
			// are written only for the languages that exist.
			WriteDatabaseInfoFile(argument.LangIdList);

			if (argument.InfoList.Any(x => x.Key == ProductParts.DatabaseInformation))
			{
				WriteDatabaseInformation(argument.IDList, argument.LangIdList, argument.InfoList, e, argument.NagMode);
			}

			bool result;
			switch (_searchTableType)
			{
				case SearchTableType.Articles:
					result = WriteArticles(argument.IDList, argument.LangIdList, argument.InfoList, e, argument.NagMode);

					break;
				case SearchTableType.Lamps:
					result = WriteLamps(argument.IDList, argument.LangIdList, argument.InfoList, e, argument.NagMode);

					break;
				default:
					// An unknown table type throws out of DoWork, and BackgroundWorker hands that
					// exception to RunWorkerCompleted.
					throw new NotImplementedException(_searchTableType.ToString());
			}

			// Zips are written only if at least one row was saved. A language whose zip cannot be
			// written is logged and leaves e.Result unchanged.
			if (result)
			{
				SetDatabaseStatus();
				foreach (var language in listLangsUsed)
				{
					if(!WriteLanguageDependendXmlTable(language, true))
					{
						var errMsg = string.Format("Die XML-Searchtables für Lcid '{0}' konnten nicht geschrieben werden", language);
						_logger.Error(errMsg);
					}
				}
			}

		}

		/// <summary>
		/// Each language's label name falls back to language 0's name, then to InternalName.
		/// Dictionary.Add throws on a duplicate language id, so langIds must be distinct.
		/// </summary>
		private void WriteDatabaseInfoFile(List<int> langIds)
		{
			// No file is written when there is no label or its InternalName is empty.
			if (_dba.GetDatabaseLabel() is DatabaseLabel databaseLabelContent && !string.IsNullOrEmpty(databaseLabelContent.InternalName))
			{
				var databaseInfo = new DatabaseInfo
				{
					DatabaseLabel = new Dictionary<int, string>()
				};
				foreach (var langId in langIds)
				{
					var displayName = string.IsNullOrEmpty(databaseLabelContent.GetDisplayName(langId))
						? databaseLabelContent.GetDisplayName(0)
						: databaseLabelContent.GetDisplayName(langId);
					if (string.IsNullOrEmpty(displayName))
						displayName = databaseLabelContent.InternalName;
					databaseInfo.DatabaseLabel.Add(langId, displayName);
				}

				SaveDatabaseInfoFile(databaseInfo);
			}
		}

		private void SaveDatabaseInfoFile(DatabaseInfo databaseInfo)
		{
			var directory = Path.GetDirectoryName(_databasePath);

			// GetDirectoryName returns null for a root or null path, and then no file is written.
			if (directory is null)
			{
				_logger.Error("Target path for DatabaseInfo file not found.");
				return;
			}

			var path = Path.Combine(directory, "DatabaseInfo.json");
			
			var serializer = new JsonSerializer();
			// StreamWriter creates DatabaseInfo.json or overwrites the one already in the database
			// directory.
			using (var writer = new StreamWriter(path))
			{
				using (JsonWriter jsonWriter = new JsonTextWriter(writer))
				{
					serializer.Serialize(jsonWriter, databaseInfo);
				}
			}
		}
	}
}
