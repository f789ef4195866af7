// Stand-in: the PostgreSQL (Npgsql) IDbFactory that a caller hands to the data-access layer on
// machines without SQL Server.
using System.Collections.Generic;
using System.Data.Common;
using Npgsql;

namespace Ralvolio.Core.DataAccess.Postgres
{
    /// <summary>
    /// Creates Npgsql commands and data adapters on a given connection.
    /// </summary>
    public class PostgresDbFactory : IDbFactory
    {
        /// <summary>
        /// Each dictionary key becomes a parameter of that name, with or without its '@'.
        /// </summary>
        public DbCommand CreateCommand(DbConnection connection, string query, Dictionary<string, object> parameters)
        {
            var command = new NpgsqlCommand(query, (NpgsqlConnection)connection);

            if (parameters != null)
            {
                foreach (var parameter in parameters)
                {
                    command.Parameters.AddWithValue(parameter.Key, parameter.Value);
                }
            }

            return command;
        }

        public DbDataAdapter CreateDataAdapter(DbConnection connection, string query)
        {
            return new NpgsqlDataAdapter(query, (NpgsqlConnection)connection);
        }
    }
}
