/*
 * Runs one query at a time through a connection scope and reads fields of the current row. The
 * constructor obtains the scope. Execute builds a command with named parameters through the
 * scope's SqlConnection and opens a data reader. The parameterless Execute also advances to the
 * first row, while the parameterized one leaves the first MoveNext to the caller. MoveNext
 * maintains an end-of-data flag that most field accessors check, together with index bounds, so
 * they return "", null, -1 or false rather than throwing. Failures while executing dispose the
 * command, reader and scope and are rethrown as ReaderException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;


namespace Ralvolio.Core.DataAccess
{
    public class Reader : Disposable
    {
        private readonly IConnectionScope m_ConnectionScope;
        private DbCommand m_Command;
        private DbDataReader m_DataReader;
        /// <summary>
        /// Set once Read returns false or throws, and cleared again each time a new query executes.
        /// </summary>
        private bool m_ReaderIsEOF;

        /// <summary>
        /// canReadUncommitted is only forwarded to the provider that creates the scope.
        /// </summary>
        public Reader(IConnectionScopeProvider connectionScopeProvider, bool canReadUncommitted = false)
        {
            m_ConnectionScope = connectionScopeProvider.CreateConnectionScope(canReadUncommitted);
        }


        /// <summary>
        /// Replaces any earlier command and reader, so one Reader can run several queries in
        /// sequence on the same scope. A null parameters dictionary makes the foreach throw, which
        /// Execute turns into a ReaderException.
        /// </summary>
        void DoExecute(string query, Dictionary<string, object> parameters)
        {
            m_Command?.Dispose();


            m_Command = m_ConnectionScope.Connection.CreateCommand(query);


            foreach (var parameter in parameters)
            {
                var param = m_Command.CreateParameter();
                param.ParameterName = parameter.Key;
                param.Value = parameter.Value;
                m_Command.Parameters.Add(param);
            }

            // The previous reader is disposed before ExecuteReader, so the new reader fully
            // replaces it.
            m_DataReader?.Dispose();


            m_DataReader = m_Command.ExecuteReader();
            // A new result starts before its first row, whatever the previous one reached.
            m_ReaderIsEOF = false;
        }

        /// <summary>
        /// Execute a query without parameters and MoveNext.
        /// </summary>
        public void Execute(string query)
        {
            // Errors from the parameterized overload have already disposed everything. Only a
            // failing first MoveNext needs the extra DoDispose below.
            Execute(query, new Dictionary<string, object>());

            try
            {
                MoveNext();
            }
            catch (ReaderException)
            {
                DoDispose();
                throw;
            }
        }

        /// <summary>
        /// Execute a query and but is up to caller to MoveNext the reader.
        /// </summary>
        public void Execute(string query, Dictionary<string, object> parameters)
        {
            try
            {
                DoExecute(query, parameters);
            }
            catch (System.Exception e) // We dont care what exception Connection may throw. We just want to pass it.
            {
                DoDispose();
                throw new ReaderException(e.Message, e);
            }
        }

        /// <summary>
        /// Requires a prior Execute, because m_DataReader is null until then.
        /// </summary>
        public bool IsEOF()
        {
            return m_ReaderIsEOF || m_DataReader.IsClosed;
        }

        public int GetFieldCount()
        {
            return m_DataReader.FieldCount;
        }

        /// <see cref="IDbEntryFormatter"/>
        public string ReadField(int fieldIndex)
        {
            // Returns "" past the last row and whenever the indexer or formatter throws, for
            // example for an index out of range. Otherwise the value goes through the connection's
            // FormatDbEntry.
            if (IsEOF())
            {
                return "";
            }

            try
            {
                var value = m_DataReader[fieldIndex];

                return m_ConnectionScope.Connection.FormatDbEntry(value);
            }
            catch (System.Exception) // This happen at the end of an sql query (EOF)
            {
                return "";
            }
        }

        /// <summary>
        /// Get the database type name of the field.
        /// </summary>
        /// <param name="fieldIndex"></param>
        /// <returns></returns>
        public string GetFieldType(int fieldIndex)
        {
            // Checks only the bounds and not end-of-data. For example, with 3 fields, index 3 or
            // -1 gives "".
            if (fieldIndex >= m_DataReader.FieldCount || fieldIndex < 0)
            {
                return "";
            }

            return m_DataReader.GetDataTypeName(fieldIndex);
        }

        /// <summary>
        /// Returns the schema ColumnSize, exactly as GetPrecision does.
        /// </summary>
        public int GetMaxFieldLength(int fieldIndex)
        {

            return GetPrecision(fieldIndex);
        }

        public int GetFieldIndex(string fieldName)
        {
            // Gives -1 past the last row, and also when GetOrdinal throws, such as for a name the
            // result does not contain.
            if (IsEOF())
            {
                return -1;
            }

            try
            {
                return m_DataReader.GetOrdinal(fieldName);
            }
            catch (System.Exception) // This happen at the end of an sql query (EOF)
            {
                return -1;
            }
        }

        public byte[] GetFieldAsBlob(int fieldIndex)
        {
            // Also yields null when the value is not a byte array, such as DBNull or a string.
            if (IsEOF() || fieldIndex >= m_DataReader.FieldCount || fieldIndex < 0)
            {
                return null;
            }

            return m_DataReader[fieldIndex] as byte[];
        }

        public bool SaveFieldToFile(int fieldIndex, string fileName)
        {
            // Gives false when there is no blob to write; otherwise it passes on BlobSaver's
            // result.
            var byteArray = GetFieldAsBlob(fieldIndex);

            if (byteArray == null)
            {
                return false;
            }

            return BlobSaver.Save(byteArray, fileName);
        }

        public string GetFieldName(int fieldIndex)
        {
            if (fieldIndex >= m_DataReader.FieldCount || fieldIndex < 0)
            {
                return "";
            }

            return m_DataReader.GetName(fieldIndex);
        }

        public string GetFieldAsTimeStamp(int fieldIndex)
        {
            // Keeps only the time of day in 24-hour form: a value of 2:05:09 PM gives "14:05:09"
            // and the date is dropped. A DateTimeOffset, DBNull or any other non-DateTime value
            // gives "".
            if (IsEOF() || fieldIndex >= m_DataReader.FieldCount || fieldIndex < 0)
            {
                return "";
            }

            DateTime dateTime;
            Object localDateTime = m_DataReader[fieldIndex];

            if (localDateTime is DateTime)
            {
                dateTime = (DateTime)localDateTime;

                return dateTime.ToString("HH:mm:ss");
            }

            return "";
        }

        /// <summary>
        /// Move to next row.
        /// </summary>
        public void MoveNext()
        {
            // Does nothing once at the end, so repeated calls are harmless. A throwing Read also
            // sets the flag, so later accessors treat the reader as finished.
            if (IsEOF())
            {
                return;
            }

            try
            {
                if (!m_DataReader.Read())
                {
                    m_ReaderIsEOF = true;
                }
            }
            catch (System.Exception e) // We dont care what exception Connection may throw. We just want to pass it.
            {
                m_ReaderIsEOF = true;
                throw new ReaderException(e.Message, e);
            }
        }

        public int GetPrecision(int fieldIndex)
        {
            // Indexes the schema table's per-column rows without a bounds check, so an invalid
            // index throws instead of returning a default.
            return (Int32)m_DataReader.GetSchemaTable().Rows[fieldIndex]["ColumnSize"];
        }

        public bool IsFieldNull(int fieldIndex)
        {
            if (IsEOF() || fieldIndex >= m_DataReader.FieldCount || fieldIndex < 0)
            {
                return false;
            }

            return m_DataReader.IsDBNull(fieldIndex);
        }

        // We use tsql identity. This is sql server specific.
        public bool IsAutoIncrement(int fieldIndex)
        {
            return (bool)m_DataReader.GetSchemaTable().Rows[fieldIndex]["IsAutoIncrement"];
        }

        // enumerators ..

        public IEnumerator GetEnumerator()
        {
            // Enumerates through the data reader directly without updating m_ReaderIsEOF.
            return m_DataReader.GetEnumerator();
        }

        protected override void DoDispose()
        {
            // Disposal runs from reader to command to scope. The null checks cover a Reader that
            // never executed.
            m_DataReader?.Dispose();
            m_Command?.Dispose();
            m_ConnectionScope?.Dispose();
        }
    }
}
