// A stand-in for SQL Server Compact (System.Data.SqlServerCe), which has no build here. It holds
// only the members the program calls and hands the storage on to SQLite through Mono.Data.Sqlite.
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe {
    public class SqlCeConnection {

        internal readonly SqliteConnection sqlite;

        public SqlCeConnection(string connectionString) {
            sqlite = new SqliteConnection(connectionString.Replace('\\', '/'));
        }

        public void Open() {
            sqlite.Open();
        }

        public void Close() {
            sqlite.Close();
        }
    }

    public class SqlCeCommand {

        readonly SqliteCommand sqlite;

        public SqlCeCommand(string commandText, SqlCeConnection connection) {
            // SQL Server Compact takes "INSERT table(...)" without INTO; SQLite needs it.
            commandText = Regex.Replace(commandText, @"^\s*INSERT\s+(?!INTO\s)", "INSERT INTO ", RegexOptions.IgnoreCase);
            sqlite = new SqliteCommand(commandText, connection.sqlite);
            Parameters = new SqlCeParameterCollection(sqlite.Parameters);
        }

        public SqlCeParameterCollection Parameters { get; }

        public int ExecuteNonQuery() {
            return sqlite.ExecuteNonQuery();
        }
    }

    public class SqlCeParameterCollection {

        readonly SqliteParameterCollection sqlite;

        internal SqlCeParameterCollection(SqliteParameterCollection parameters) {
            sqlite = parameters;
        }

        public void AddWithValue(string parameterName, object value) {
            sqlite.AddWithValue(parameterName, value);
        }
    }
}
