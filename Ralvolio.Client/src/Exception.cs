/*
 * Abstract base for this client's exceptions; it passes the message and any inner exception on to
 * Ralvolio.Core.Exception.
 */
namespace Ralvolio.Client {
    public abstract class Exception : Ralvolio.Core.Exception {
        public Exception (string exceptionMessage) : base (exceptionMessage) { }
        public Exception (string exceptionMessage, System.Exception innerException) : base (exceptionMessage, innerException) { }
    }
}
