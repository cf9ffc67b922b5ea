// Replacement for Devart.Data.SQLite (not served): the members this repository calls, handed on to
// Mono.Data.Sqlite (ships with Mono, uses the system's libsqlite3). Errors of SQLite surface as SQLiteException.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Mono.Data.Sqlite;

namespace Devart.Data.SQLite
{
    public class SQLiteConnection : DbConnection
    {
        internal readonly SqliteConnection m_inner;

        public SQLiteConnection(string connectionString)
        {
            m_inner = new SqliteConnection(connectionString);
        }

        public override string ConnectionString { get => m_inner.ConnectionString; set => m_inner.ConnectionString = value; }
        public override string Database => m_inner.Database;
        public override string DataSource => m_inner.DataSource;
        public override string ServerVersion => m_inner.ServerVersion;
        public override ConnectionState State => m_inner.State;
        public override void ChangeDatabase(string databaseName) => m_inner.ChangeDatabase(databaseName);
        public override void Open() => SQLiteException.Run(() => { m_inner.Open(); return 0; });
        public override void Close() => m_inner.Close();
        public new SQLiteTransaction BeginTransaction() => (SQLiteTransaction)BeginDbTransaction(IsolationLevel.Unspecified);
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) =>
            new SQLiteTransaction(this, SQLiteException.Run(() => m_inner.BeginTransaction(isolationLevel)));
        public new SQLiteCommand CreateCommand() => new SQLiteCommand { Connection = this };
        protected override DbCommand CreateDbCommand() => CreateCommand();

        protected override void Dispose(bool disposing)
        {
            if (disposing) m_inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public class SQLiteTransaction : DbTransaction
    {
        internal readonly SqliteTransaction m_inner;
        private readonly SQLiteConnection m_connection;

        internal SQLiteTransaction(SQLiteConnection connection, SqliteTransaction inner)
        {
            m_connection = connection;
            m_inner = inner;
        }

        protected override DbConnection DbConnection => m_connection;
        public override IsolationLevel IsolationLevel => m_inner.IsolationLevel;
        public override void Commit() => SQLiteException.Run(() => { m_inner.Commit(); return 0; });
        /// <summary>
        /// Rollback does not go through SQLiteException.Run, so its failures surface as
        /// Mono.Data.Sqlite's SqliteException, whereas Devart's provider reports SQLite errors as
        /// its own SQLiteException.
        /// </summary>
        public override void Rollback() => m_inner.Rollback();

        protected override void Dispose(bool disposing)
        {
            if (disposing) m_inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public class SQLiteCommand : DbCommand
    {
        private readonly SqliteCommand m_inner = new SqliteCommand();
        private SQLiteConnection m_connection;
        private SQLiteTransaction m_transaction;

        public override string CommandText { get => m_inner.CommandText; set => m_inner.CommandText = value; }
        public override int CommandTimeout { get => m_inner.CommandTimeout; set => m_inner.CommandTimeout = value; }
        public override CommandType CommandType { get => m_inner.CommandType; set => m_inner.CommandType = value; }
        public override bool DesignTimeVisible { get => m_inner.DesignTimeVisible; set => m_inner.DesignTimeVisible = value; }
        public override UpdateRowSource UpdatedRowSource { get => m_inner.UpdatedRowSource; set => m_inner.UpdatedRowSource = value; }
        protected override DbParameterCollection DbParameterCollection => m_inner.Parameters;

        protected override DbConnection DbConnection
        {
            get => m_connection;
            set { m_connection = (SQLiteConnection)value; m_inner.Connection = m_connection?.m_inner; }
        }

        protected override DbTransaction DbTransaction
        {
            get => m_transaction;
            set { m_transaction = (SQLiteTransaction)value; m_inner.Transaction = m_transaction?.m_inner; }
        }

        public override void Cancel() => m_inner.Cancel();
        public override void Prepare() => m_inner.Prepare();
        protected override DbParameter CreateDbParameter() => m_inner.CreateParameter();
        public override int ExecuteNonQuery() => SQLiteException.Run(bound().ExecuteNonQuery);
        public override object ExecuteScalar() => SQLiteException.Run(bound().ExecuteScalar);
        public new SQLiteDataReader ExecuteReader() => (SQLiteDataReader)ExecuteDbDataReader(CommandBehavior.Default);
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) =>
            new SQLiteDataReader(SQLiteException.Run(() => bound().ExecuteReader(behavior)));

        /// <summary>Mono.Data.Sqlite would bind a DateTimeOffset as its culture's text: it is bound as round-trip text.</summary>
        private SqliteCommand bound()
        {
            foreach (DbParameter p in m_inner.Parameters)
            {
                if (p.Value is DateTimeOffset d)
                {
                    p.DbType = DbType.String;
                    p.Value = d.ToString("o");
                }
            }
            return m_inner;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) m_inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public class SQLiteDataReader : DbDataReader
    {
        private readonly SqliteDataReader m_inner;

        internal SQLiteDataReader(SqliteDataReader inner)
        {
            m_inner = inner;
        }

        // The by-column-name getters of the original provider.
        public int GetInt32(string name) => GetInt32(GetOrdinal(name));
        public short GetInt16(string name) => GetInt16(GetOrdinal(name));
        public byte GetByte(string name) => GetByte(GetOrdinal(name));
        public string GetString(string name) => GetString(GetOrdinal(name));
        public DateTime GetDateTime(string name) => GetDateTime(GetOrdinal(name));

        public override int Depth => m_inner.Depth;
        public override int FieldCount => m_inner.FieldCount;
        public override bool HasRows => m_inner.HasRows;
        public override bool IsClosed => m_inner.IsClosed;
        public override int RecordsAffected => m_inner.RecordsAffected;
        public override object this[int ordinal] => GetValue(ordinal);
        public override object this[string name] => GetValue(GetOrdinal(name));
        public override bool Read() => SQLiteException.Run(m_inner.Read);
        public override bool NextResult() => SQLiteException.Run(m_inner.NextResult);
        public override void Close() => m_inner.Close();
        public override DataTable GetSchemaTable() => m_inner.GetSchemaTable();
        public override bool GetBoolean(int ordinal) => m_inner.GetBoolean(ordinal);
        public override byte GetByte(int ordinal) => m_inner.GetByte(ordinal);
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => m_inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        public override char GetChar(int ordinal) => m_inner.GetChar(ordinal);
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => m_inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        public override string GetDataTypeName(int ordinal) => m_inner.GetDataTypeName(ordinal);
        public override DateTime GetDateTime(int ordinal) => m_inner.GetDateTime(ordinal);
        public override decimal GetDecimal(int ordinal) => m_inner.GetDecimal(ordinal);
        public override double GetDouble(int ordinal) => m_inner.GetDouble(ordinal);
        public override IEnumerator GetEnumerator() => m_inner.GetEnumerator();
        public override Type GetFieldType(int ordinal) => isDateTimeOffset(ordinal) ? typeof(DateTimeOffset) : m_inner.GetFieldType(ordinal);
        public override float GetFloat(int ordinal) => m_inner.GetFloat(ordinal);
        public override Guid GetGuid(int ordinal) => m_inner.GetGuid(ordinal);
        public override short GetInt16(int ordinal) => m_inner.GetInt16(ordinal);
        public override int GetInt32(int ordinal) => m_inner.GetInt32(ordinal);
        public override long GetInt64(int ordinal) => m_inner.GetInt64(ordinal);
        public override string GetName(int ordinal) => m_inner.GetName(ordinal);
        public override int GetOrdinal(string name) => m_inner.GetOrdinal(name);
        public override string GetString(int ordinal) => m_inner.GetString(ordinal);

        /// <summary>Columns declared DATETIMEOFFSET hold round-trip text and are read back as DateTimeOffset.</summary>
        public override object GetValue(int ordinal)
        {
            var value = m_inner.GetValue(ordinal);
            return value is string s && isDateTimeOffset(ordinal) ? DateTimeOffset.Parse(s, CultureInfo.InvariantCulture) : value;
        }

        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < count; i++) values[i] = GetValue(i);
            return count;
        }

        private bool isDateTimeOffset(int ordinal) => string.Equals(m_inner.GetDataTypeName(ordinal), "DATETIMEOFFSET", StringComparison.OrdinalIgnoreCase);
        public override bool IsDBNull(int ordinal) => m_inner.IsDBNull(ordinal);

        protected override void Dispose(bool disposing)
        {
            if (disposing) m_inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public class SQLiteException : DbException
    {
        private SQLiteException(SqliteException inner) : base(inner.Message, inner)
        {
        }

        /// <summary>Runs a call of Mono.Data.Sqlite and hands its errors on as SQLiteException.</summary>
        internal static T Run<T>(Func<T> call)
        {
            try
            {
                return call();
            }
            catch (SqliteException ex)
            {
                throw new SQLiteException(ex);
            }
        }
    }
}
