using System;

namespace Ralvolio.Client
{
    /// <summary>
    /// The ServiceException error
    /// Error that can be thrown by a call to a Service API
    /// </summary>
    public class ServiceException : Core.Exception
    {
        /// <summary>
        /// Initializes a new Service Exception using the given error message.
        /// </summary>
        /// <param name="exceptionMessage">The exception message.</param>
        public ServiceException(string exceptionMessage)
            : base(exceptionMessage)
        { }
    }

    /// <summary>
    /// The SendRequestException error
    /// Error that can be thrown by a sending a request to a the ralvolio service API
    /// </summary>
    public class SendRequestException : ServiceException
    {
        /// <summary>
        /// Initializes a new SendRequestException object
        /// </summary>
        /// <param name="exception">The exception received from ms graph request encapsulating http message.</param>
        public SendRequestException(Microsoft.Graph.ServiceException exception)
            : base(BuildExceptionMessage(exception)) {}

        /// <summary>
        /// Builds the message only from the chain of inner exceptions, each on a new line; the
        /// outer Graph exception's own message is not included, so an exception without inner
        /// exceptions yields an empty message.
        /// </summary>
        private static string BuildExceptionMessage(Microsoft.Graph.ServiceException serviceException)
        {
            var exceptionMessage = string.Empty;
            for (var exc = serviceException.InnerException; exc != null; exc = exc.InnerException)
            {
                // Each message is prefixed with a line break, so a non-empty result always starts
                // with one.
                exceptionMessage += "\r\n" + exc.Message;
            }

            return exceptionMessage;
        }
    }

    /// <summary>
    /// The ResponseException error
    /// Error that can throw a error during converting response body to expected object
    /// </summary>
    public class ResponseException : ServiceException
    {
        /// <summary>
        /// Initializes a new ResponseException object
        /// </summary>
        /// <param name="exceptionMessage">The exception message.</param>
        /// <param name="rawResponseBody">The raw response body that was not possible to convert due to error</param>
        public ResponseException(string exceptionMessage, string rawResponseBody) : base(exceptionMessage + "\r\n" + rawResponseBody)
        { }
    }
}
