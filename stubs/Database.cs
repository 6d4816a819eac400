// Platform stand-in (part 4 of shared/design.md): the database behind the "default" data source, a
// SQLite file named by the DatabaseFile setting. A new file gets the schema first: the platform's
// tables and rows (platform.sql, embedded here), then every *.sql of the SchemaFolder setting.
using System;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using VALRELIO.Runtime.Config;

namespace VALRELIO.Runtime.Core.Databases
{
    public static class SqliteDatabase
    {
        private static readonly object gate = new object();

        /// <summary>An open connection on the DatabaseFile setting; the schema is created when the file is new.</summary>
        public static SqliteConnection Open()
        {
            string file = VALRELIOConfigurationManager.Get("DatabaseFile");
            if (string.IsNullOrEmpty(file)) throw new InvalidOperationException("The DatabaseFile setting is empty");
            lock (gate)
            {
                bool created = !File.Exists(file);
                var connection = new SqliteConnection("Data Source=" + file + ";Version=3;");
                connection.Open();
                if (created)
                {
                    try { CreateSchema(connection); }
                    catch { connection.Dispose(); File.Delete(file); throw; }
                }
                return connection;
            }
        }

        private static void CreateSchema(SqliteConnection connection)
        {
            using (var stream = typeof(SqliteDatabase).Assembly.GetManifestResourceStream("VALRELIO.Stubs.platform.sql"))
            using (var reader = new StreamReader(stream))
                Execute(connection, reader.ReadToEnd());
            string folder = VALRELIOConfigurationManager.Get("SchemaFolder");
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder)) return;
            foreach (string file in Directory.GetFiles(folder, "*.sql").OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal))
                Execute(connection, File.ReadAllText(file));
        }

        private static void Execute(SqliteConnection connection, string script)
        {
            using (var transaction = connection.BeginTransaction())
            using (var command = new SqliteCommand(script, connection, transaction))
            {
                command.ExecuteNonQuery();
                transaction.Commit();
            }
        }
    }
}
