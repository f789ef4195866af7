using System.Data.Common;

namespace Ralvolio.Core.DataAccess
{
    /// <summary>
    /// Acts as a using container around a connection.
    /// </summary>
    public class ConnectionScope : Disposable, IConnectionScope
    {
        /// <summary>
        /// Keep track whether this is the owningProvider 
        /// resposible for closing the connection.
        /// </summary>
        private bool m_OwnsConnection;

        /// <summary>
        /// Provides access to the contained connection.
        /// </summary>
        public SqlConnection Connection { get; }

        /// <summary>
        /// Initializes this scope with a given SqlConnection
        /// that is passed by the NonOwningProvider class.
        /// </summary>
        /// <param name="connection"></param>
        public ConnectionScope(SqlConnection connection)
        {
            // A scope built around a passed-in connection never closes it, because the caller
            // keeps ownership.
            this.Connection = connection;
            this.m_OwnsConnection = false;
        }

        /// <summary>
        /// Initializes this scope using the SqlConnectionFactory to 
        /// create a new binding to the database.
        /// </summary>
        /// <param name="factory"></param>
        /// <param name="canReadUncommitted"></param>
        public ConnectionScope(IDbConnectionFactory factory, bool canReadUncommitted)
        {
            // The factory creates a fresh connection that belongs to this scope and is closed when
            // the scope is disposed.
            this.Connection = factory.CreateDbConnection(canReadUncommitted);
            this.m_OwnsConnection = true;
        }

        /// <summary>
        /// It is only allowed to dispose the SqlConnection if
        /// it was created in the scope of this class as a local 
        /// connection.
        /// </summary>
        protected override void DoDispose()
        {
            // Only an owned connection is closed and disposed; a borrowed one stays open for its
            // owner.
            if (this.m_OwnsConnection)
            {
                Connection?.Close();
                Connection?.Dispose();
            }
        }
    }
}
