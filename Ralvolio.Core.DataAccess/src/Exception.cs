using System;

namespace Ralvolio.Core.DataAccess
{
    /// <summary>
    /// Base class for all Data-Access exceptions.
    /// </summary>
    public class Exception : Ralvolio.Core.Exception
    {
        /// <summary>
        /// Initializes this class with a custom message.
        /// </summary>
        /// <param name="message"></param>
        public Exception(string message) : base(message)
        {

        }

        /// <summary>
        /// Initializes this class with a custom message
        /// and inner exception.
        /// </summary>
        /// <param name="e"></param>
        /// <param name="message"></param>
        public Exception(string message, System.Exception e) : base(message, e)
        {

        }
    }

    /// <summary>
    /// Thrown to indicate problems that happen during
    /// data access to verify user permissions.
    /// </summary>
    public class PermissionException : Exception
    {
        /// <summary>
        /// Initializes this class with a custom message.
        /// </summary>
        /// <param name="message"></param>
        public PermissionException(string message) : base(message)
        {

        }

        /// <summary>
        /// Initializes this class with a custom message
        /// and inner exception.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="e"></param>
        public PermissionException(string message, System.Exception e) : base(message, e)
        {

        }
    }

    /// <summary>
    /// Thrown to indicate problems that happen during
    /// data access and reading of rows.
    /// </summary>
    public class ReaderException : Exception
    {
        /// <summary>
        /// Initializes this class with a custom message.
        /// </summary>
        /// <param name="message"></param>
        public ReaderException(string message) : base(message)
        {

        }

        /// <summary>
        /// Initializes this class with a custom message
        /// and inner exception.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="e"></param>
        public ReaderException(string message, System.Exception e) : base(message, e)
        {

        }
    }

    /// <summary>
    /// Thrown to indicate problems that happen when
    /// reading a repository.
    /// </summary>
    public class RepositoryException : Exception
    {
        /// <summary>
        /// Initializes this class with a custom message.
        /// </summary>
        /// <param name="message"></param>
        public RepositoryException(string message) : base(message)
        {

        }

        /// <summary>
        /// Initializes this class with a custom 
        /// message and inner exception.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="e"></param>
        public RepositoryException(string message, System.Exception e) : base(message, e)
        {

        }
    }

    /// <summary>
    /// Thrown to indicate problems that happen during database
    /// connection.
    /// </summary>
    public class SqlConnectionException : Exception
    {
        /// <summary>
        /// Initializes this class with a custom message.
        /// </summary>
        /// <param name="message"></param>
        public SqlConnectionException(string message) : base(message)
        {

        }

        /// <summary>
        /// Initializes this class with a custom message
        /// and inner exception.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="e"></param>
        public SqlConnectionException(string message, System.Exception e) : base(message, e)
        {

        }
    }

    /// <summary>
    /// Thrown to indicate problems that happen during custom
    /// parameter serialization.
    /// </summary>
    public class SysParamSerializerException : Exception
    {
        /// <summary>
        /// Initializes this class with a custom message.
        /// </summary>
        /// <param name="message"></param>
        public SysParamSerializerException(string message) : base(message)
        {

        }

        /// <summary>
        /// Initializes this class with a custom message
        /// and inner exception.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="e"></param>
        public SysParamSerializerException(string message, System.Exception e) : base(message, e)
        {

        }
    }

    /// <summary>
    /// Thrown to indicate problems that happen during
    /// web settings read access.
    /// </summary>
    public class WebSettingsException : Exception
    {
        /// <summary>
        /// Initializes this class with a custom message.
        /// </summary>
        /// <param name="message"></param>
        public WebSettingsException(string message) : base(message)
        {

        }

        /// <summary>
        /// Initializes this class with a custom message
        /// and inner exception.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="e"></param>
        public WebSettingsException(string message, System.Exception e) : base(message, e)
        {

        }
    }
}
