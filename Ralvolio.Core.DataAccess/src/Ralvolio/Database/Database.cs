/*
 * Adds Execute extensions to the data-access SqlConnection that run a query and return only the
 * first column of the first row. The result is a Field holding that value's formatted text and its
 * database type name. A failed run is retried once before the error is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace Ralvolio.Database
{
    public struct Field
    {
        /// <summary>
        /// Holds the database type name from GetDataTypeName.
        /// </summary>
        public string m_Type;
        public string m_Value;

        public Field(string value, string type)
        {
            m_Type = type;
            m_Value = value;
        }
    }

    public static class SqlConnectionExtension
    {
        private static Field DoExecute(this Core.DataAccess.SqlConnection connection, string query, Dictionary<string, object> parameters)
        {
            using(DbCommand command = connection.CreateCommand(query, parameters))
            {
                using(DbDataReader reader = command.ExecuteReader())
                {
                    // When the query returns no rows, the result is a Field whose value and type
                    // are both empty strings.
                    if(!reader.HasRows)
                    {
                        reader.Close();
                        return new Field("","");
                    }
                    reader.Read();
                    string type = reader.GetDataTypeName(0);
                    Object value = reader.GetValue(0);                                        
                    reader.Close();
                    return new Field(connection.FormatDbEntry(value), type);
                }
            }
        }

        public static Field Execute(this Core.DataAccess.SqlConnection connection, string query)
        {
            return connection.Execute(query, new Dictionary<string, object>());
        }


        public static Field Execute(this Core.DataAccess.SqlConnection connection, string query, Dictionary<string, object> parameters)
        {
            try
            {
                return DoExecute(connection, query, parameters);
            }
            catch (Exception exception)
            {
                // The second attempt reuses the same query and parameters. If it also fails, its
                // own error is dropped and an SEHException wraps the first failure.
                try
                {
                    return DoExecute(connection, query, parameters);
                }
                catch (Exception)
                {
                    throw new System.Runtime.InteropServices.SEHException(exception.Message, exception);
                }
            }
        }
    }
}
