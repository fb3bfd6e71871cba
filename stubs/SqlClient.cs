// Stand-in for SQL Server's System.Data.SqlClient, which cannot be had here: only the classes and
// members that src/ calls. Each statement is handed on to PostgreSQL through Npgsql. The catalog
// named by the connection string's Initial Catalog is the PostgreSQL database; host, port and user
// come from the SqlServerStandIn setting in Web.config. The rest of the T-SQL the code relies on
// comes from stubs/tsql.sql, loaded into each database.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

namespace System.Data.SqlClient
{
    public class SqlConnection : IDisposable
    {
        internal NpgsqlConnection Inner;

        public SqlConnection(string connectionString)
        {
            Match catalog = Regex.Match(connectionString, @"Initial Catalog\s*=\s*([^;]+)", RegexOptions.IgnoreCase);
            Inner = new NpgsqlConnection(ConfigurationManager.AppSettings["SqlServerStandIn"] + ";Database=" + catalog.Groups[1].Value.Trim());
        }

        public void Open() { Inner.Open(); }
        public void Close() { Inner.Close(); }
        public void Dispose() { Inner.Dispose(); }
    }

    public class SqlParameter
    {
        public string ParameterName;
        public object Value;

        public SqlParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }
    }

    public class SqlParameterCollection : IEnumerable
    {
        private readonly List<SqlParameter> items = new List<SqlParameter>();

        public SqlParameter Add(SqlParameter value)
        {
            items.Add(value);
            return value;
        }

        public void Clear() { items.Clear(); }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public class SqlCommand : IDisposable
    {
        public SqlConnection Connection { get; set; }
        public CommandType CommandType { get; set; }
        public string CommandText { get; set; }
        public SqlParameterCollection Parameters { get; } = new SqlParameterCollection();

        public SqlDataReader ExecuteReader() { return new SqlDataReader(ToNpgsql().ExecuteReader()); }
        public int ExecuteNonQuery() { return ToNpgsql().ExecuteNonQuery(); }
        public void Dispose() { }

        private NpgsqlCommand ToNpgsql()
        {
            NpgsqlCommand command = new NpgsqlCommand(Translate(CommandText), Connection.Inner);
            foreach (SqlParameter p in Parameters)
            {
                // Text goes untyped, so PostgreSQL converts it to the column's type as SQL Server does.
                NpgsqlParameter np = new NpgsqlParameter(p.ParameterName, p.Value ?? DBNull.Value);
                if (p.Value == null || p.Value is string || p.Value is DBNull)
                    np.NpgsqlDbType = NpgsqlDbType.Unknown;
                command.Parameters.Add(np);
            }
            return command;
        }

        /// <summary>
        /// Rewrites what PostgreSQL cannot be taught: [Name] quoting outside string literals (names
        /// are matched without regard to case, as the schema's unquoted names fold to lower case),
        /// SELECT TOP n, which becomes LIMIT n at the end of the statement, and TRY_CAST(x AS int),
        /// which becomes try_cast_int(x) from stubs/tsql.sql.
        /// </summary>
        internal static string Translate(string sql)
        {
            StringBuilder sb = new StringBuilder();
            bool inString = false;
            for (int i = 0; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'')
                    inString = !inString;
                if (c == '[' && !inString)
                {
                    StringBuilder name = new StringBuilder();
                    for (i++; i < sql.Length; i++)
                    {
                        if (sql[i] == ']' && i + 1 < sql.Length && sql[i + 1] == ']')
                            name.Append(sql[++i]);
                        else if (sql[i] == ']')
                            break;
                        else
                            name.Append(sql[i]);
                    }
                    sb.Append('"').Append(name.ToString().ToLowerInvariant().Replace("\"", "\"\"")).Append('"');
                    continue;
                }
                sb.Append(c);
            }
            string text = sb.ToString();
            Match top = Regex.Match(text, @"^\s*SELECT\s+TOP\s+(\d+)\s", RegexOptions.IgnoreCase);
            if (top.Success)
                text = "SELECT " + text.Substring(top.Length) + " LIMIT " + top.Groups[1].Value;
            return Regex.Replace(text, @"TRY_CAST\(([^()]+?)\s+AS\s+int\)", "try_cast_int($1)", RegexOptions.IgnoreCase);
        }
    }

    public class SqlDataReader : IDisposable
    {
        private readonly NpgsqlDataReader inner;

        internal SqlDataReader(NpgsqlDataReader reader) { inner = reader; }

        /// <summary>The column's value, found by name whatever its case; DBNull for NULL.</summary>
        public object this[string name] { get { return inner[name]; } }

        public bool Read() { return inner.Read(); }
        public void Close() { inner.Close(); }
        public void Dispose() { inner.Dispose(); }
    }
}
