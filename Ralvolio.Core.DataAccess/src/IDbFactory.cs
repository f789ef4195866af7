/*
 * Builds commands and data adapters over a caller-supplied connection and query text; command
 * parameters arrive as a dictionary keyed by string.
 */
using System.Collections.Generic;
using System.Data.Common;

namespace Ralvolio.Core.DataAccess
{
    public interface IDbFactory
    {
        DbCommand CreateCommand(DbConnection connection, string query,
            Dictionary<string, object> parameters);

        DbDataAdapter CreateDataAdapter(DbConnection connection, string query);
    }
}
