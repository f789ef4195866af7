/*
 * Exposes a connection string and creates SqlConnection objects; canReadUncommitted defaults to
 * false when omitted.
 */
using System.Data.SqlClient;

namespace Ralvolio.Core.DataAccess
{
    public interface IDbConnectionFactory
    {
        string ConnectionString { get; }
        SqlConnection CreateDbConnection(bool canReadUncommitted = false);
    }
}
