// Stand-in: the PostgreSQL (Npgsql) IDbConnectionFactory that a caller hands to
// OwningConnectionScopeProvider on machines without SQL Server.
using Npgsql;

namespace Ralvolio.Core.DataAccess.Postgres
{
    /// <summary>
    /// Opens a new Ralvolio SqlConnection over PostgreSQL for every call.
    /// </summary>
    public class PostgresConnectionFactory : IDbConnectionFactory
    {
        private readonly IDbFactory m_DbFactory = new PostgresDbFactory();

        public string ConnectionString { get; }

        public PostgresConnectionFactory(string connectionString)
        {
            ConnectionString = connectionString;
        }

        /// <summary>
        /// With canReadUncommitted the session's transactions run at READ UNCOMMITTED.
        /// </summary>
        public SqlConnection CreateDbConnection(bool canReadUncommitted = false)
        {
            var connection = new SqlConnection(new NpgsqlConnection(ConnectionString), m_DbFactory, new DefaultDbEntryFormatter());

            if (canReadUncommitted)
            {
                using (var command = connection.CreateCommand("SET SESSION CHARACTERISTICS AS TRANSACTION ISOLATION LEVEL READ UNCOMMITTED"))
                {
                    command.ExecuteNonQuery();
                }
            }

            return connection;
        }
    }
}
