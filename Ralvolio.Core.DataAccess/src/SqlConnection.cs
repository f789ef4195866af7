/*
 * Wraps a DbConnection that is opened during construction and tracks at most one transaction at a
 * time. Commands and data adapters come from the injected factory. Before a command, adapter or
 * server version is produced, a connection that is not Open gets reopened. While a transaction is
 * pending, ReopenConnection deliberately does nothing. Commands created during a transaction are
 * enlisted in it. Provider exceptions from opening, transactions, the version query and closing
 * surface as SqlConnectionException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;



namespace Ralvolio.Core.DataAccess
{
    /// <summary>
    /// Disposable holder through which Reader reaches a SqlConnection. Reader disposes the scope
    /// when it is itself disposed.
    /// </summary>
    public interface IConnectionScope : IDisposable
    {
        SqlConnection Connection { get; }
    }

    public class SqlConnection : Disposable
    {
        private IDbFactory m_DbFactory;
        private IDbEntryFormatter m_EntryFormatter;
        private DbConnection m_Connection;


        /// <summary>
        /// Non-null exactly while a transaction begun here has not been successfully committed or
        /// rolled back.
        /// </summary>
        public DbTransaction Transaction { private set; get; }

        public SqlConnection(DbConnection dbConnection, IDbFactory dbFactory, IDbEntryFormatter dbEntryFormatter)
        {
            m_DbFactory = dbFactory;
            m_EntryFormatter = dbEntryFormatter;

            m_Connection = dbConnection;

            try
            {
                m_Connection.Open();
            }
            catch (System.Exception e)
            {
                throw new SqlConnectionException(e.Message, e);
            }
        }

        public string FormatDbEntry(object entry)
        {
            // Without a formatter every entry formats as "", which is also what Reader.ReadField
            // returns on failure.
            if (m_EntryFormatter == null)
            {
                return "";
            }

            return m_EntryFormatter.ToRalvolioFormat(entry);
        }

        public void BeginTransaction()
        {
            // Only one transaction per connection. A second begin without commit or rollback
            // throws.
            if (Transaction != null)
            {
                throw new SqlConnectionException("There is already a running transaction on this connection.");
            }

            EnsureOpenConnection();


            try
            {
                Transaction = m_Connection.BeginTransaction();
            }
            catch (System.Exception e)
            {
                throw new SqlConnectionException(e.Message, e);
            }
        }

        public void CommitTransaction()
        {
            if (Transaction == null)
            {
                throw new SqlConnectionException("The transaction cannot be committed as there is no open transaction.");
            }

            try
            {
                // If Commit throws, the property is not cleared, so the transaction still counts
                // as open and BeginTransaction keeps refusing until a rollback succeeds.
                Transaction.Commit();
                Transaction.Dispose();
                Transaction = null;
            }
            catch (System.Exception e)
            {
                throw new SqlConnectionException(e.Message, e);
            }
        }

        public void RollbackTransaction()
        {
            if (Transaction == null)
            {
                throw new SqlConnectionException("The transaction cannot be rollbacked as there is no open transaction.");
            }

            try
            {
                // As with commit, a failing Rollback leaves Transaction set.
                Transaction.Rollback();
                Transaction.Dispose();
                Transaction = null;
            }
            catch (System.Exception e)
            {
                throw new SqlConnectionException(e.Message, e);
            }
        }

        public void ReopenConnection()
        {
            // Closing the connection would end the pending transaction, so reopening is skipped
            // while one exists.
            if (Transaction != null)
            {
                return;
            }

            try
            {
                m_Connection.Close();
                m_Connection.Open();
            }
            catch (System.Exception e)
            {
                throw new SqlConnectionException(e.Message, e);
            }
        }

        private void EnsureOpenConnection()
        {
            // While a transaction is open, a closed connection stays closed here, because
            // ReopenConnection returns early.
            if (m_Connection.State != ConnectionState.Open)
            {
                ReopenConnection();
            }
        }

        public DbCommand CreateCommand(string query, Dictionary<string, object> parameters = null)
        {
            EnsureOpenConnection();

            // The parameters go to the factory. Reader passes none and adds its own afterwards.
            var command = m_DbFactory.CreateCommand(m_Connection, query, parameters);

            if (Transaction != null)
            {
                // Enlisting ties commands to the running transaction; adapters created below are
                // not enlisted.
                command.Transaction = Transaction;
            }

            return command;
        }

        public DbDataAdapter CreateDataAdapter(string query)
        {
            EnsureOpenConnection();

            return m_DbFactory.CreateDataAdapter(m_Connection, query);
        }

        public string GetServerVersion()
        {
            EnsureOpenConnection();

            try
            {
                return m_Connection.ServerVersion;
            }
            catch (System.Exception e)
            {
                throw new SqlConnectionException(e.Message, e);
            }
        }

        public void Close()
        {
            try
            {
                m_Connection.Close();
            }
            catch (System.Exception e)
            {
                throw new SqlConnectionException(e.Message, e);
            }
        }

        protected override void DoDispose()
        {
            // The transaction is disposed before its connection.
            Transaction?.Dispose();
            m_Connection?.Dispose();
        }
    }
}
