// Stand-in for System.Data.OracleClient: the Oracle server can't be had here.
// Only the members that the project calls, handed on to Mono.Data.Sqlite;
// the connection string's Data Source is the database file (relative to the program's folder).
using System.Collections.Generic;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OracleClient
{
    /// <summary>
    /// Only three members here, while System.Data.OracleClient's OracleType has many more; Bind
    /// never hands the type on to SQLite.
    /// </summary>
    public enum OracleType { VarChar, Number, DateTime }

    public sealed class OracleConnection : IDisposable
    {
        internal readonly SqliteConnection inner;

        public OracleConnection(string connectionString)
        {
            var b = new SqliteConnectionStringBuilder(connectionString);
            b.DataSource = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, b.DataSource);
            b.DefaultTimeout = 30;
            inner = new SqliteConnection(b.ConnectionString);
        }

        public ConnectionState State { get { return inner.State; } }
        public void Open() { inner.Open(); }
        public void Dispose() { inner.Dispose(); }
        public OracleTransaction BeginTransaction() { return new OracleTransaction(inner.BeginTransaction()); }
    }

    public sealed class OracleTransaction
    {
        internal readonly SqliteTransaction inner;
        internal OracleTransaction(SqliteTransaction t) { inner = t; }
        public void Commit() { inner.Commit(); }
        public void Rollback() { inner.Rollback(); }
    }

    public sealed class OracleParameter
    {
        public OracleParameter(string name, OracleType type) { ParameterName = name; OracleType = type; }
        public string ParameterName { get; set; }
        public OracleType OracleType { get; set; }
        public object Value { get; set; }
    }

    public sealed class OracleCommand : IDisposable
    {
        private readonly SqliteCommand inner;
        public readonly List<OracleParameter> Parameters = new List<OracleParameter>();

        public OracleCommand(string query, OracleConnection con) { inner = new SqliteCommand(query, con.inner); }

        /// <summary>
        /// Write-only in this stub; the public OracleCommand.Transaction can also be read.
        /// </summary>
        public OracleTransaction Transaction { set { inner.Transaction = value == null ? null : value.inner; } }

        private SqliteCommand Bind()
        {
            inner.Parameters.Clear();
            foreach (OracleParameter p in Parameters)
                inner.Parameters.Add(new SqliteParameter(p.ParameterName, p.Value ?? DBNull.Value));
            return inner;
        }

        public int ExecuteNonQuery() { return Bind().ExecuteNonQuery(); }
        public object ExecuteScalar() { return Bind().ExecuteScalar(); }
        public OracleDataReader ExecuteReader() { return new OracleDataReader(Bind().ExecuteReader()); }
        public void Dispose() { inner.Dispose(); }
    }

    public sealed class OracleDataReader : IDisposable
    {
        private readonly SqliteDataReader inner;
        internal OracleDataReader(SqliteDataReader r) { inner = r; }

        public int FieldCount { get { return inner.FieldCount; } }
        public string GetName(int i) { return inner.GetName(i); }
        public Type GetFieldType(int i) { return inner.GetFieldType(i); }
        public object this[int i] { get { return inner.GetValue(i); } }
        public bool Read() { return inner.Read(); }
        public void Dispose() { inner.Dispose(); }
    }
}
