// Stand-in for SQL Server: a small TDS server that takes the web application's SqlClient requests
// and runs each one on MariaDB. This file: rewrites exactly the SQL Server forms that the
// application's SQL text uses (shared/notes/db.md §3.1) into MariaDB SQL. Nothing more.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

static class SqlTranslator
{
    const RegexOptions I = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;

    // 'text' string literals, with an optional N prefix; '' inside is an escaped quote.
    static readonly Regex Literal = new(@"(?:\bN)?'(?:[^']|'')*'", I);
    // select c.name as ColumnName,'' as ColumnData from sys.columns ... object_id('tbl_X')
    static readonly Regex Catalogue = new(@"\bsys\s*\.\s*columns\b[\s\S]*\bobject_id\s*\(\s*N?'(?:dbo\.)?\[?([^'\]]*)\]?'\s*\)", I);
    static readonly Regex Dbo = new(@"(?:\[dbo\]|\bdbo)\s*\.\s*", I);
    static readonly Regex Bracket = new(@"\[([^\[\]\r\n`]+)\]");
    // CONVERT(char(10), x, 126): x is a column name, possibly qualified or quoted
    static readonly Regex Convert126 = new(@"\bCONVERT\s*\(\s*n?(?:var)?char\s*\(\s*\d+\s*\)\s*,\s*([\w`.]+)\s*,\s*126\s*\)", I);
    // a chain of literals and @variables joined by +, e.g. '%' + @prefixText + '%'
    const string Operand = @"(?:\u0001\d+\u0002|@\w+)";
    static readonly Regex Concat = new($@"{Operand}(?:\s*\+\s*{Operand})+");
    // an unqualified * that is not the first item of the select list
    static readonly Regex LateStar = new(@",(\s*)\*(?=\s*(?:,|\bfrom\b))", I);
    static readonly Regex FirstFrom = new(@"\bfrom\s+([\w`.]+)", I);
    // a date as .NET DateTime.ToString() writes it (en-US or invariant culture), with or without the time
    static readonly Regex NetDate = new(@"^\s*(\d{1,2})/(\d{1,2})/(\d{4})(?:\s+\d{1,2}:\d{2}(?::\d{2})?(?:\s*[AaPp]\.?[Mm]\.?)?)?\s*$");

    public static string Translate(string sql)
    {
        var cat = Catalogue.Match(sql);
        if (cat.Success)
            return "SELECT COLUMN_NAME AS ColumnName, '' AS ColumnData FROM information_schema.COLUMNS " +
                   $"WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = LOWER('{cat.Groups[1].Value}') ORDER BY ORDINAL_POSITION";

        // Take the string literals out so that the rewrites below never touch their contents.
        var literals = new List<string>();
        string code = Literal.Replace(sql, m =>
        {
            literals.Add(DateLiteral(m.Value));
            return "\u0001" + (literals.Count - 1) + "\u0002";
        });

        code = Dbo.Replace(code, "");
        code = Bracket.Replace(code, "`$1`");
        code = Convert126.Replace(code, m =>
        {
            string x = m.Groups[1].Value, f = $"DATE_FORMAT({x}, '%Y-%m-%d')";
            return $"(CASE WHEN {x} IS NULL THEN NULL WHEN {f} = '0000-00-00' THEN '1900-01-01' ELSE {f} END)";
        });
        code = Concat.Replace(code, m => m.Value.Contains('\u0001')
            ? "CONCAT(" + string.Join(", ", Regex.Split(m.Value, @"\s*\+\s*")) + ")"
            : m.Value);
        code = LateStar.Replace(code, m =>
        {
            var from = FirstFrom.Match(code, m.Index);
            return from.Success ? "," + m.Groups[1].Value + from.Groups[1].Value + ".*" : m.Value;
        });

        return Regex.Replace(code, @"\u0001(\d+)\u0002", m => literals[int.Parse(m.Groups[1].Value)]);
    }

    /// <summary>'12/13/2026 5:09:06 PM' or '12/13/2026 17:09:06' → '2026-12-13'; other literals unchanged.</summary>
    static string DateLiteral(string lit)
    {
        if (lit[0] != '\'') return lit;
        var m = NetDate.Match(lit[1..^1]);
        if (!m.Success) return lit;
        int mo = int.Parse(m.Groups[1].Value), d = int.Parse(m.Groups[2].Value), y = int.Parse(m.Groups[3].Value);
        if (mo < 1 || mo > 12 || d < 1 || d > DateTime.DaysInMonth(y, mo)) return lit;
        return "'" + new DateTime(y, mo, d).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "'";
    }

    /// <summary>A MariaDB identifier from a SQL Server procedure name such as [dbo].[ProcName].</summary>
    public static string ProcName(string name)
    {
        name = name.Replace("[", "").Replace("]", "").Trim();
        int dot = name.LastIndexOf('.');
        return "`" + (dot >= 0 ? name[(dot + 1)..] : name).Replace("`", "``") + "`";
    }

    /// <summary>The name of a user variable for an RPC parameter name such as @QueryType.</summary>
    public static string VarName(string name) => "@`" + name.TrimStart('@').Replace("`", "``") + "`";
}
