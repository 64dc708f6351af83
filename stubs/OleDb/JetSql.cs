// Stands in for the Jet 4.0 / ACE 16.0 SQL dialect of the Access OLE DB providers: turns the Access
// SQL the catalogue code sends into SQLite SQL, and Access column types into .NET types.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace System.Data.OleDb;

internal static class JetSql
{
    private enum Kind { Space, Text, Name, Word, Other }

    private static readonly string[] TextTypes =
        ["TEXT", "VARCHAR", "CHAR", "CHARACTER", "MEMO", "LONGTEXT", "LONGCHAR", "NOTE", "STRING", "NVARCHAR", "NCHAR", "NTEXT"];

    private static readonly string[] CounterTypes = ["COUNTER", "AUTOINCREMENT"];

    private static readonly string[] TableConstraints = ["CONSTRAINT", "PRIMARY", "UNIQUE", "FOREIGN", "CHECK"];

    /// <summary>
    /// Rewrites one Jet statement for SQLite. Parameters, either '?' or a bracketed name that
    /// names no table or column (Jet's rule; "[ArtId:]" never does), become @p0, @p1, ... in
    /// order of first appearance, a name used twice sharing one position. Also: @@IDENTITY,
    /// "SELECT [DISTINCT] TOP n" (LIMIT n), "DELETE * FROM", Access column types in CREATE/ALTER
    /// TABLE (COUNTER, text compared case-insensitively as in Jet) and index names, which Jet
    /// keeps per table and SQLite per database.
    /// </summary>
    internal static string Translate(string sql, Func<ICollection<string>> knownNames, out int parameterCount,
        out bool changesSchema)
    {
        var tokens = Tokenize(sql);
        var first = Next(tokens, -1);
        var verb = first < tokens.Count ? tokens[first].Text.ToUpperInvariant() : "";
        // DROP statements pass through unchanged. Jet's DROP INDEX name ON table keeps its ON
        // clause, which SQLite's DROP INDEX does not take. The index name also does not get the
        // table prefix that CREATE INDEX adds below.
        changesSchema = verb is "CREATE" or "ALTER" or "DROP";
        parameterCount = 0;

        if (changesSchema)
        {
            TranslateDefinition(tokens, first);
            return string.Concat(tokens.Select(t => t.Text));
        }

        var parameters = new List<string?>();
        ICollection<string>? names = null;
        for (var i = 0; i < tokens.Count; i++)
        {
            var (kind, text) = tokens[i];
            if (kind == Kind.Word && text.Equals("@@IDENTITY", StringComparison.OrdinalIgnoreCase))
                tokens[i] = (kind, "last_insert_rowid()");
            else if (kind == Kind.Other && text == "?")
            {
                parameters.Add(null);
                tokens[i] = (Kind.Word, "@p" + (parameters.Count - 1));
            }
            else if (kind == Kind.Name && IsParameter(tokens, i, () => names ??= knownNames()))
            {
                var name = text.Substring(1, text.Length - 2);
                var index = parameters.FindIndex(p => string.Equals(p, name, StringComparison.OrdinalIgnoreCase));
                if (index < 0)
                {
                    parameters.Add(name);
                    index = parameters.Count - 1;
                }

                tokens[i] = (Kind.Word, "@p" + index);
            }
        }

        parameterCount = parameters.Count;
        var second = Next(tokens, first);
        if (verb == "DELETE" && second < tokens.Count && tokens[second].Text == "*")
            tokens[second] = (Kind.Other, "");

        var limit = "";
        if (verb == "SELECT")
        {
            var top = second < tokens.Count && tokens[second].Text.ToUpperInvariant() is "DISTINCT" or "ALL"
                ? Next(tokens, second)
                : second;
            var count = Next(tokens, top);
            // LIMIT n stops at exactly n rows, while Jet's TOP n also returns rows that tie with
            // the last one in the ORDER BY. TOP n PERCENT is not told apart here: the count
            // becomes a LIMIT and the word PERCENT stays in the statement.
            if (count < tokens.Count && tokens[top].Text.Equals("TOP", StringComparison.OrdinalIgnoreCase)
                                     && int.TryParse(tokens[count].Text, NumberStyles.None, CultureInfo.InvariantCulture, out _))
            {
                limit = " LIMIT " + tokens[count].Text;
                tokens[top] = tokens[count] = (Kind.Other, "");
            }
        }

        var result = string.Concat(tokens.Select(t => t.Text)).TrimEnd();
        if (limit.Length == 0) return result;
        return result.EndsWith(";") ? result.Substring(0, result.Length - 1) + limit + ";" : result + limit;
    }

    /// <summary>Maps a declared Access (or SQLite) column type to the .NET type the Jet provider returns.</summary>
    internal static Type ClrType(string? declaredType, Type sqliteType)
    {
        var name = (declaredType ?? "").Split('(')[0].Trim().ToUpperInvariant();
        return name switch
        {
            // Expressions have no declared type; Jet returns COUNT(...) and @@IDENTITY as Long.
            "" => sqliteType == typeof(long) ? typeof(int) : sqliteType,
            "BYTE" or "TINYINT" => typeof(byte),
            "SHORT" or "SMALLINT" => typeof(short),
            "INT" or "INTEGER" or "LONG" or "COUNTER" or "AUTOINCREMENT" => typeof(int),
            "BIGINT" => typeof(long),
            "SINGLE" or "REAL" => typeof(float),
            "DOUBLE" or "FLOAT" or "NUMBER" => typeof(double),
            "CURRENCY" or "MONEY" or "DECIMAL" or "NUMERIC" => typeof(decimal),
            "BIT" or "YESNO" or "LOGICAL" or "BOOLEAN" => typeof(bool),
            "DATETIME" or "DATE" or "TIME" => typeof(DateTime),
            "GUID" => typeof(Guid),
            "OLEOBJECT" or "LONGBINARY" or "BINARY" or "VARBINARY" or "IMAGE" or "GENERAL" => typeof(byte[]),
            _ => TextTypes.Contains(name) ? typeof(string) : sqliteType
        };
    }

    /// <summary>Converts a value read from SQLite to the type <see cref="ClrType"/> gave its column.</summary>
    internal static object ClrValue(object value, Type type)
    {
        // A GUID column's value is returned as SQLite stored it. It is not converted to
        // System.Guid, which is the type the Jet provider returns for such columns.
        if (value is DBNull || value.GetType() == type || type == typeof(byte[]) || type == typeof(Guid))
            return value;
        // An expression's integer beyond Long's range stays Int64.
        if (value is long number && type == typeof(int) && (number < int.MinValue || number > int.MaxValue))
            return value;
        return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    private static bool IsParameter(List<(Kind Kind, string Text)> tokens, int i, Func<ICollection<string>> knownNames)
    {
        var name = tokens[i].Text.Substring(1, tokens[i].Text.Length - 2);
        if (name.EndsWith(":")) return true;
        var previous = Previous(tokens, i);
        var next = Next(tokens, i);
        // Qualified names ([Table].[Column]) and aliases (AS [Name]) are never parameters.
        if (previous >= 0 && (tokens[previous].Text == "." || tokens[previous].Text.Equals("AS", StringComparison.OrdinalIgnoreCase)))
            return false;
        if (next < tokens.Count && tokens[next].Text == ".") return false;
        return !knownNames().Contains(name);
    }

    private static void TranslateDefinition(List<(Kind Kind, string Text)> tokens, int first)
    {
        var second = Next(tokens, first);
        if (second >= tokens.Count) return;
        var what = tokens[second].Text.ToUpperInvariant();

        if (tokens[first].Text.Equals("CREATE", StringComparison.OrdinalIgnoreCase) && what is "INDEX" or "UNIQUE")
        {
            var index = Next(tokens, what == "UNIQUE" ? Next(tokens, second) : second);
            var table = Next(tokens, Next(tokens, index));
            if (table < tokens.Count)
                tokens[index] = (Kind.Name, "[" + tokens[table].Text.Trim('[', ']') + "_" + tokens[index].Text.Trim('[', ']') + "]");
            return;
        }

        if (what != "TABLE") return;

        if (tokens[first].Text.Equals("CREATE", StringComparison.OrdinalIgnoreCase))
        {
            // Column definitions start after the first '(' and after each ',' at depth 1.
            var depth = 0;
            for (var i = second; i < tokens.Count; i++)
            {
                if (tokens[i].Text == ")") depth--;
                if (tokens[i].Text != "(" && tokens[i].Text != ",") continue;
                if (tokens[i].Text == "(") depth++;
                if (depth == 1) TranslateColumn(tokens, Next(tokens, i));
            }
        }
        else if (tokens[first].Text.Equals("ALTER", StringComparison.OrdinalIgnoreCase))
        {
            var add = Next(tokens, Next(tokens, second));
            if (add >= tokens.Count || !tokens[add].Text.Equals("ADD", StringComparison.OrdinalIgnoreCase)) return;
            var column = Next(tokens, add);
            if (column < tokens.Count && tokens[column].Text.Equals("COLUMN", StringComparison.OrdinalIgnoreCase))
                column = Next(tokens, column);
            TranslateColumn(tokens, column);
        }
    }

    private static void TranslateColumn(List<(Kind Kind, string Text)> tokens, int column)
    {
        if (column >= tokens.Count || TableConstraints.Contains(tokens[column].Text.ToUpperInvariant())) return;
        var type = Next(tokens, column);
        if (type >= tokens.Count || tokens[type].Kind != Kind.Word) return;
        var typeName = tokens[type].Text.ToUpperInvariant();

        // A size, e.g. VARCHAR(255), or a seed and step, e.g. COUNTER(1, 1), follows the type.
        var end = type;
        if (Next(tokens, type) < tokens.Count && tokens[Next(tokens, type)].Text == "(")
            for (end = Next(tokens, type); end < tokens.Count && tokens[end].Text != ")"; end++) { }
        if (end >= tokens.Count) return;

        if (TextTypes.Contains(typeName))
            tokens.Insert(end + 1, (Kind.Word, " COLLATE NOCASE"));
        else if (CounterTypes.Contains(typeName))
        {
            for (var i = type + 1; i <= end && i < tokens.Count; i++) tokens[i] = (Kind.Other, "");
            tokens[type] = (Kind.Word, "INTEGER PRIMARY KEY AUTOINCREMENT");
            // A PRIMARY KEY of the same column is already said.
            for (var i = Next(tokens, end); i < tokens.Count && tokens[i].Text != "," && tokens[i].Text != ")"; i = Next(tokens, i))
                if (tokens[i].Text.Equals("PRIMARY", StringComparison.OrdinalIgnoreCase) && Next(tokens, i) < tokens.Count)
                    tokens[i] = tokens[Next(tokens, i)] = (Kind.Other, "");
        }
    }

    private static int Next(List<(Kind Kind, string Text)> tokens, int i)
    {
        for (i++; i < tokens.Count && (tokens[i].Kind == Kind.Space || tokens[i].Text.Length == 0); i++) { }
        return i;
    }

    private static int Previous(List<(Kind Kind, string Text)> tokens, int i)
    {
        for (i--; i >= 0 && (tokens[i].Kind == Kind.Space || tokens[i].Text.Length == 0); i--) { }
        return i;
    }

    private static List<(Kind Kind, string Text)> Tokenize(string sql)
    {
        var tokens = new List<(Kind Kind, string Text)>();
        for (var i = 0; i < sql.Length;)
        {
            var start = i;
            Kind kind;
            // Only a single quote opens a text literal here. Jet also reads double-quoted text and
            // #...# date literals, but this tokenizer breaks them into words and single
            // characters, so a '?' inside double quotes is turned into a parameter.
            if (char.IsWhiteSpace(sql[i]))
            {
                while (i < sql.Length && char.IsWhiteSpace(sql[i])) i++;
                kind = Kind.Space;
            }
            else if (sql[i] == '\'')
            {
                // The literal ends at a quote that is not doubled ('' is a quote inside it).
                for (i++; i < sql.Length; i++)
                {
                    if (sql[i] != '\'') continue;
                    if (i + 1 < sql.Length && sql[i + 1] == '\'')
                    {
                        i++;
                        continue;
                    }

                    i++;
                    break;
                }

                kind = Kind.Text;
            }
            else if (sql[i] == '[')
            {
                i = sql.IndexOf(']', i);
                i = i < 0 ? sql.Length : i + 1;
                kind = Kind.Name;
            }
            else if (char.IsLetterOrDigit(sql[i]) || sql[i] is '_' or '@')
            {
                while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] is '_' or '@')) i++;
                kind = Kind.Word;
            }
            else
            {
                i++;
                kind = Kind.Other;
            }

            tokens.Add((kind, sql.Substring(start, i - start)));
        }

        return tokens;
    }
}
