namespace Ralvolio.Core.DataAccess
{
    /// <summary>
    /// Returns a scope that wraps access to a given SqlConnection.
    /// </summary>
    public class NonOwningConnectionScopeProvider : IConnectionScopeProvider
    {
        /// <summary>
        /// Used to access the database.
        /// </summary>
        private readonly SqlConnection m_Connection;

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="connection"></param>
        public NonOwningConnectionScopeProvider(SqlConnection connection)
        {
            m_Connection = connection;
        }

        /// <summary>
        /// Returns a ConnectionScope which wraps the given
        /// SqlConnection.
        /// </summary>        
        /// <param name="canReadUncommitted">N/A</param>
        /// <returns></returns>
        public IConnectionScope CreateConnectionScope(bool canReadUncommitted)
        {
            // canReadUncommitted is ignored here, since the shared connection was already
            // configured by whoever created it. Every scope returned wraps the same connection and
            // none of them closes it.
            return new ConnectionScope(this.m_Connection);
        }
    }

    /// <summary>
    /// This connection scope is responsible for fetching
    /// a connection from the connection factory.
    /// </summary>
    public class OwningConnectionScopeProvider : IConnectionScopeProvider
    {
        /// <summary>
        /// Provides the database connection for the ConnectionScope.
        /// </summary>
        public IDbConnectionFactory ConnectionFactory { get; }

        /// <summary>
        /// Creates a new instance of OwningConnectionScopeProvider.
        /// </summary>
        /// <param name="sqlConnectionFactory"></param>
        public OwningConnectionScopeProvider(IDbConnectionFactory sqlConnectionFactory)
        {
            // The factory is kept so that each scope gets its own new connection.
            ConnectionFactory = sqlConnectionFactory;
        }

        /// <summary>
        /// Creates and returns a ConnectionScope using the 
        /// SqlConnectionFactory. 
        /// </summary>
        /// <param name="canReadUncommitted"></param>
        /// <returns></returns>
        public IConnectionScope CreateConnectionScope(bool canReadUncommitted)
        {
            // return a scope that lets us access a new instance
            return new ConnectionScope(this.ConnectionFactory, canReadUncommitted);
        }
    }
}
