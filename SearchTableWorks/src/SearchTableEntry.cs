/*
 * Holds one search-table record: article node id, language, product part, a category given as an
 * enum or as free text, a value kept in one of three typed slots (text, double, int), and a parent
 * id. Constructors chain to the four-argument ones that set the identity fields. The object Value
 * setter routes by runtime type into a slot, and the getter reads back text first, then the
 * double, then the int. The record is written out as a comma-separated insert string, an OLE DB
 * parameter collection or a readable line, each preferring CategoryString over Category when it is
 * non-empty.
 */
using System;
using System.Text;
using System.Globalization;
using SearchTableWorksEnums;
using Landeno.Data.OleDatabases;
using System.Data.OleDb;

namespace SearchTableWorks
{
    public class SearchTableEntry : IEquatable<SearchTableEntry>
    {
        private readonly int m_ArticleNodeId;

        /// <summary>
        /// Only one slot is normally filled, but the seven-argument constructors can fill all
        /// three; Value then returns the first non-empty one in text, double, int order.
        /// </summary>
        private int? m_IdValue;
        private double? m_NumericValue;
        private string m_Value;

        public SearchTableEntry(int id, int langId, ProductParts part, SearchCategories cat, string value,
            double? numValue, int? idValue)
            : this(id, langId, part, cat)
        {
            m_Value = value;
            m_NumericValue = numValue;
            m_IdValue = idValue;
        }

        /// <summary>
        /// Chains through the string constructor, which sets the text slot and ParentId, then fills
        /// the other two slots here.
        /// </summary>
        public SearchTableEntry(int id, int langId, ProductParts part, SearchCategories cat, string value,
            double? numValue, int? idValue, int parentId)
            : this(id, langId, part, cat, value, parentId)
        {
            m_NumericValue = numValue;
            m_IdValue = idValue;
        }

        public SearchTableEntry(int id, int langId, ProductParts part, SearchCategories cat, string value, int parentId)
            : this(id, langId, part, cat, value, null, null)
        {
            ParentId = parentId;
        }

        public SearchTableEntry(int id, int langId, ProductParts part, SearchCategories cat,
            double? value, int parentId)
            : this(id, langId, part, cat, null, value, null)
        {
            ParentId = parentId;
        }

        public SearchTableEntry(int id, int langId, ProductParts part, SearchCategories cat,
            int? value, int parentId)
            : this(id, langId, part, cat, null, null, value)
        {
            ParentId = parentId;
        }

        /// <summary>
        /// A null value leaves all slots empty; a value that is not exactly a string, double or int
        /// makes the setter throw NotSupportedException out of the constructor.
        /// </summary>
        public SearchTableEntry(int id, int langId, ProductParts part, SearchCategories cat, object value, int parentId)
            : this(id, langId, part, cat)
        {
            ParentId = parentId;
            Value = value;
        }

        /// <summary>
        /// Category keeps its default value; the output methods use CategoryString when it is
        /// non-empty.
        /// </summary>
        public SearchTableEntry(int id, int langId, ProductParts part, string catString, object value, int parentId)
            : this(id, langId, part, catString)
        {
            ParentId = parentId;
            Value = value;
        }

        public SearchTableEntry(int id, int langId, ProductParts part, SearchCategories cat)
        {
            m_ArticleNodeId = id;
            LangId = langId;
            Part = part;
            Category = cat;
        }

        public SearchTableEntry(int id, int langId, ProductParts part, string catString)
        {
            m_ArticleNodeId = id;
            LangId = langId;
            Part = part;
            CategoryString = catString;
        }

        /// <summary>
        /// An empty record with id and language -1, part and category None, and no value.
        /// </summary>
        public SearchTableEntry()
            : this(-1, -1, ProductParts.None, SearchCategories.None, null, null, null)
        {
        }

        public SearchCategories Category { get; set; }

        public string CategoryString { get; set; }

        public bool IsNullOrEmpty
        {
            // An empty string counts as no text, matching the getter below.
            get { return (!m_IdValue.HasValue && !m_NumericValue.HasValue && string.IsNullOrEmpty(m_Value)); }
        }

        public ProductParts Part { get; set; }

        public object Value
        {
            get
            {
                // An empty string in the text slot falls through, so "" with a double of 2.5
                // returns 2.5; with all slots empty, the null m_IdValue is returned as null.
                if (!string.IsNullOrEmpty(m_Value))
                {
                    return m_Value;
                }

                else if (m_NumericValue.HasValue)
                {
                    return m_NumericValue;
                }

                else
                {
                    return m_IdValue;
                }
            }

            set
            {
                if (value != null)
                {
                    // The check is on the exact type, so a long or a float throws even though it
                    // is numeric; assigning one slot does not clear the others.
                    Type type = value.GetType();

                    if (type == typeof(int))
                    {
                        m_IdValue = (int)value;
                    }

                    else if (type == typeof(string))
                    {
                        m_Value = value.ToString();
                    }

                    else if (type == typeof(double))
                    {
                        m_NumericValue = (double)value;
                    }

                    else
                    {
                        throw new NotSupportedException(
                            "The Type of the parameter is not supported.\nPlease make sure that the parameter is of System.String, System.Int32 or System.Double!");
                    }
                }
            }
        }

        public string ValueAsString
        {
            get
            {
                if (Value == null)
                {
                    return string.Empty;
                }

                else
                {
                    // A double is formatted with the current culture here, unlike the invariant
                    // text of ToDBInsertString.
                    return Value.ToString();
                }
            }
        }

        public int ParentId { get; set; }

        public int LangId { get; private set; }


        #region IEquatable-Implementation

        /// <summary>
        /// Nullable slots compare equal when both are empty or both hold the same value; both
        /// Category and CategoryString must match.
        /// </summary>
        public bool Equals(SearchTableEntry other)
        {
            if (m_ArticleNodeId == other.m_ArticleNodeId)
            {
                if (LangId == other.LangId)
                {
                    if (Part == other.Part)
                    {
                        if (Category == other.Category)
                        {
                            if (CategoryString == other.CategoryString)
                            {
                                if (m_Value == other.m_Value)
                                {
                                    if (m_NumericValue == other.m_NumericValue)
                                    {
                                        if (m_IdValue == other.m_IdValue)
                                        {
                                            if (ParentId == other.ParentId)
                                            {
                                                return true;
                                            }
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        #endregion


        /// <summary>
        /// Lists the fields comma-separated with the literal text DBNULL for empty slots. Text and
        /// category values that contain a comma or a double quote are wrapped in double quotes, and
        /// the double uses the invariant culture.
        /// </summary>
        public string ToDBInsertString()
        {
            // For id 5, language 1, Lamp, Flux, numeric 1200.5 and parent 7 the result is 5, 1,
            // Lamp, Flux, DBNULL, 1200.5, DBNULL, 7; an empty but non-null text is written as
            // nothing, not as DBNULL.
            return string.Format("{0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}", m_ArticleNodeId, LangId,
                Part, QuoteIfNeeded(string.IsNullOrEmpty(CategoryString) ? Category.ToString() : CategoryString),
                m_Value == null ? "DBNULL" : QuoteIfNeeded(m_Value), !m_NumericValue.HasValue ? "DBNULL" : m_NumericValue.Value.ToString(CultureInfo.InvariantCulture),
                !m_IdValue.HasValue ? "DBNULL" : m_IdValue.ToString(), ParentId);
        }

        private static string QuoteIfNeeded(string text)
        {
            // Text with a comma or a quote, such as a,"b", becomes "a,""b""" with the inner quotes
            // doubled; other text is returned as it is.
            if (text.IndexOf(',') < 0 && text.IndexOf('"') < 0)
            {
                return text;
            }

            return "\"" + text.Replace("\"", "\"\"") + "\"";
        }

        public OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ToParamCollection()
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> paramCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

            // Parameters are added in the same field order as ToDBInsertString.
            paramCollection.Add(new OleDatabaseCommandParameter("ArtID", OleDbType.Integer, m_ArticleNodeId));
            paramCollection.Add(new OleDatabaseCommandParameter("LangId", OleDbType.Integer, LangId));
            paramCollection.Add(new OleDatabaseCommandParameter("ProdPart", OleDbType.VarChar, Part));
            paramCollection.Add(new OleDatabaseCommandParameter("Cat", OleDbType.VarChar, string.IsNullOrEmpty(CategoryString) ? Category.ToString() : CategoryString));
            // As in ToDBInsertString, only a null text becomes DBNull.Value; an empty string is
            // passed on as it is.
            paramCollection.Add(new OleDatabaseCommandParameter("Val", OleDbType.VarChar, m_Value == null ? DBNull.Value : (object)m_Value));
            paramCollection.Add(new OleDatabaseCommandParameter("NumVal", OleDbType.Double, m_NumericValue.HasValue ? (object)m_NumericValue : DBNull.Value));
            paramCollection.Add(new OleDatabaseCommandParameter("IdVal", OleDbType.Integer, m_IdValue.HasValue ? (object)m_IdValue : DBNull.Value));
            paramCollection.Add(new OleDatabaseCommandParameter("Parent", OleDbType.Integer, ParentId));

            return paramCollection;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("id: ");
            sb.Append(m_ArticleNodeId);
            sb.Append(" langid: ");
            sb.Append(LangId);
            sb.Append(" part: ");
            sb.Append(Part);
            sb.Append(" cat: ");
            sb.Append(string.IsNullOrEmpty(CategoryString) ? Category.ToString() : CategoryString);
            sb.Append(" val: ");
            // StringBuilder.Append writes nothing for a null string or an empty nullable, so a
            // missing value leaves its label with no text after it.
            sb.Append(m_Value);
            sb.Append(" numval: ");
            sb.Append(m_NumericValue);
            sb.Append(" idval: ");
            sb.Append(m_IdValue);
            sb.Append(" parentid: ");
            sb.Append(ParentId);

            return sb.ToString();
        }
    }
}
