/*
 * Builds the database fixture: a connection factory from the RALVOLIO_PG environment variable,
 * falling back to a local default, and a scope provider that owns its connections. It runs the
 * schema script once for the whole "database" collection. Run executes a statement, with optional
 * parameters, inside a scope of its own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ralvolio.Core.DataAccess.Postgres;
using Xunit;

namespace Ralvolio.Core.DataAccess.Tests
{
    /// <summary>
    /// Lays the stand-in schema once for the collection and opens scopes on PostgreSQL.
    /// </summary>
    public class Database
    {
        /// <summary>
        /// The connection string is read once, when the type is first used.
        /// </summary>
        public static readonly string ConnectionString = Environment.GetEnvironmentVariable("RALVOLIO_PG")
            ?? "Host=127.0.0.1;Username=ralvolio;Password=ralvolio;Database=ralvolio";

        /// <summary>
        /// This initializer runs before the constructor body, so Factory already exists when
        /// Provider is built from it.
        /// </summary>
        public PostgresConnectionFactory Factory { get; } = new PostgresConnectionFactory(ConnectionString);

        public OwningConnectionScopeProvider Provider { get; }

        public Database()
        {
            Provider = new OwningConnectionScopeProvider(Factory);
            // The search walks up from the test binaries until some parent folder holds
            // stubs/postgres/schema.sql. The fixture can only be built when such a folder exists.
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "stubs", "postgres", "schema.sql"))) dir = dir.Parent;
            Run(File.ReadAllText(Path.Combine(dir.FullName, "stubs", "postgres", "schema.sql")));
        }

        /// <summary>
        /// Each call opens and disposes its own scope. A null parameters value means the statement
        /// has no parameters.
        /// </summary>
        public void Run(string sql, Dictionary<string, object> parameters = null)
        {
            using (var scope = Provider.CreateConnectionScope(false))
            using (var command = scope.Connection.CreateCommand(sql, parameters))
            {
                command.ExecuteNonQuery();
            }
        }
    }

    [CollectionDefinition("database")]
    public class DatabaseCollection : ICollectionFixture<Database> { }
}
