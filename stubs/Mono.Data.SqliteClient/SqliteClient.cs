// A small replacement for Mono's SQLite client (Mono.Data.SqliteClient), which no registry serves:
// only the members that the scripts in src/ call, handing the work on to Microsoft.Data.Sqlite.
using System.Data;
using System.Data.Common;

namespace Mono.Data.SqliteClient
{
    /// <summary>
    /// Takes Mono's connection string, "URI=File:&lt;path&gt;", and opens that file without pooling,
    /// as Mono's client did.
    /// </summary>
    public class SqliteConnection : Microsoft.Data.Sqlite.SqliteConnection
    {
        public SqliteConnection(string connectionString)
            : base("Data Source=" + connectionString.Substring(connectionString.IndexOf(':') + 1) + ";Pooling=False")
        {
        }

        public override Microsoft.Data.Sqlite.SqliteCommand CreateCommand()
        {
            return new SqliteCommand { Connection = this };
        }
    }

    /// <summary>
    /// Mono's client let CommandText be replaced while the command's last reader was still open, so
    /// setting it closes that reader first.
    /// </summary>
    public class SqliteCommand : Microsoft.Data.Sqlite.SqliteCommand
    {
        DbDataReader lastReader;

        public override string CommandText
        {
            get => base.CommandText;
            set
            {
                lastReader?.Dispose();
                base.CommandText = value;
            }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            lastReader = base.ExecuteDbDataReader(behavior);
            return lastReader;
        }
    }
}
