/*
 * Each database call opens its own SqlConnection and disposes it before returning, so no
 * connection or transaction spans two calls. Raw SQL runs through Select, SelectString, Insert and
 * Delete. Stored procedures are built by Procedure and run by Fill, which returns rows, or by
 * Execute, which returns the affected count. The remaining members parse and tidy strings, dates
 * and DataTables without touching the database.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Web;

namespace UtilFunction
{
    // Data access and small helpers shared by the pages. Everything runs through the
    // connection string named "ConnectionString"; errors reach the pages' catch blocks.
    public class UtilFunctions
    {
        static string ConnectionString
        {
            // The indexer returns null for an absent name, so a missing entry makes every data
            // call throw NullReferenceException.
            get { return ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString; }
        }

        DataTable Fill(SqlCommand cmd)
        {
            using (SqlConnection con = new SqlConnection(ConnectionString))
            {
                cmd.Connection = con;
                DataTable dt = new DataTable();
                // The adapter opens and closes the still-closed connection itself, which is why no
                // Open call precedes it.
                new SqlDataAdapter(cmd).Fill(dt);
                // Detaching the parameters lets the same SqlParameter objects join another
                // command, where a parameter still held here would throw ArgumentException. This
                // line is skipped if the query throws.
                cmd.Parameters.Clear();
                return dt;
            }
        }

        int Execute(SqlCommand cmd)
        {
            using (SqlConnection con = new SqlConnection(ConnectionString))
            {
                cmd.Connection = con;
                con.Open();
                int rows = cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();
                return rows;
            }
        }

        static SqlCommand Procedure(string procName, SqlParameter[] prms)
        {
            SqlCommand cmd = new SqlCommand(procName) { CommandType = CommandType.StoredProcedure };
            // A null array and null entries are both skipped, so callers may leave optional
            // parameter slots null.
            if (prms != null)
                foreach (SqlParameter p in prms)
                    if (p != null)
                        cmd.Parameters.Add(p);
            return cmd;
        }

        public DataTable Select(string sql)
        {
            return Fill(new SqlCommand(sql));
        }

        public string SelectString(string sql)
        {
            using (SqlConnection con = new SqlConnection(ConnectionString))
            {
                con.Open();
                object value = new SqlCommand(sql, con).ExecuteScalar();
                // ExecuteScalar gives null when no row comes back and DBNull when the first column
                // is NULL; both become "".
                return value == null || value == DBNull.Value ? "" : value.ToString();
            }
        }

        public int Insert(string sql)
        {
            return Execute(new SqlCommand(sql));
        }

        public int Delete(string sql)
        {
            return Execute(new SqlCommand(sql));
        }

        public int maxID(string sql)
        {
            // A scalar of 41 gives 42. An empty result reads as "" → 0 → 1, so the first ID is 1.
            return convertToInt(SelectString(sql)) + 1;
        }

        public DataTable ForStoredProcedure(string procName)
        {
            return Fill(Procedure(procName, null));
        }

        public DataTable ProcedureCallForSelect(string procName, SqlParameter[] prms)
        {
            return Fill(Procedure(procName, prms));
        }

        public int ProcedureCall(string procName, SqlParameter[] prms)
        {
            return Execute(Procedure(procName, prms));
        }

        static readonly string[] DateFormats =
        {
            "yyyy-MM-dd", "yyyy-MM-dd HH:mm:ss", "MM/dd/yyyy", "MM/dd/yyyy HH:mm:ss", "M/d/yyyy h:mm:ss tt", "M/d/yyyy",
            "dd/MM/yyyy", "dd/MM/yyyy HH:mm:ss", "dd-MM-yyyy", "dd-MM-yyyy HH:mm:ss"
        };

        // A database date (DateTime.ToString() text) as yyyy-MM-dd, the value of a date text box; "" when empty.
        public string getDateYYMMDD(string date)
        {
            DateTime value;
            if (string.IsNullOrWhiteSpace(date))
                return "";
            // Exact formats are tried first, in list order. So 03/04 is read month first, because
            // MM/dd/yyyy precedes dd/MM/yyyy, while 13/04 falls through to dd/MM. Only unmatched
            // text falls back to the current culture.
            if (!DateTime.TryParseExact(date.Trim(), DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out value)
                && !DateTime.TryParse(date, out value))
                return "";
            // Year 1900, day 1 counts as no date and returns "", like empty input.
            return value.Year == 1900 && value.DayOfYear == 1 ? "" : value.ToString("yyyy-MM-dd");
        }

        public string getCurrentDateYYMMDD()
        {
            return DateTime.UtcNow.ToString("yyyy-MM-dd");
        }

        public int convertToInt(string value)
        {
            decimal number;
            if (decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out number))
                return (int)number;
            return 0;
        }

        public decimal convertToDecimal(string value)
        {
            decimal number;
            return decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out number) ? number : 0;
        }

        // "a,,b," → "a,b": callers build lists as s + "," + value.
        public string RemoveComma(string list)
        {
            if (list == null)
                return "";
            // Whitespace-only items are dropped, but kept items are not trimmed: "a, ,b" → "a,b",
            // and " a" stays " a".
            return string.Join(",", list.Split(',').Where(item => item.Trim() != ""));
        }

        public string RemoveWhitespace(string text)
        {
            return new string((text ?? "").Where(c => !char.IsWhiteSpace(c)).ToArray());
        }

        public string FirstNameOnly(string fullName)
        {
            // A null separator splits on any whitespace, so "Ab   Cd" gives "Ab".
            string[] parts = (fullName ?? "").Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            return parts.Length == 0 ? "" : parts[0];
        }

        public string getIpAddress()
        {
            HttpContext context = HttpContext.Current;
            if (context == null)
                return "127.0.0.1";
            string forwarded = context.Request.ServerVariables["HTTP_X_FORWARDED_FOR"];
            // When the forwarding header lists hops as "a, b", the first entry, "a", is returned.
            if (!string.IsNullOrEmpty(forwarded))
                return forwarded.Split(',')[0].Trim();
            return context.Request.UserHostAddress ?? "";
        }

        // Numbers the SrNo column 1..n after rows were loaded or deleted; rows from the database are "Old".
        public DataTable afterDelete(DataTable dt)
        {
            if (dt == null)
                return null;
            // Rows marked Deleted stay in Rows until AcceptChanges removes them, and reading their
            // fields throws, so this must run before numbering.
            dt.AcceptChanges();
            if (!dt.Columns.Contains("SrNo"))
                dt.Columns.Add("SrNo");
            // Existing rows hold DBNull in a new column, and the loop sets them to "Old"; the
            // default covers rows added later. Deleting the second of four rows renumbers the rest
            // 1, 2, 3.
            if (!dt.Columns.Contains("Stat"))
                dt.Columns.Add("Stat").DefaultValue = "Old";
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                dt.Rows[i]["SrNo"] = i + 1;
                if (dt.Rows[i]["Stat"] == DBNull.Value)
                    dt.Rows[i]["Stat"] = "Old";
            }
            dt.AcceptChanges();
            return dt;
        }

        public string SelectFromDataTable(string columnName, DataTable dt, string filterExpression)
        {
            if (dt == null)
                return "";
            DataRow[] rows = dt.Select(filterExpression);
            // Only the first match counts. A DBNull value gives "" through ToString, and an
            // unknown column name throws.
            return rows.Length == 0 ? "" : rows[0][columnName].ToString();
        }
    }
}
