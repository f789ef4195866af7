namespace Ralvolio.Core
{
    /// <summary>
    /// Base class for all Ralvolio exceptions, so callers can catch every failure of the Ralvolio
    /// libraries with one type.
    /// </summary>
    public class Exception : System.Exception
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
        /// <param name="message"></param>
        /// <param name="e"></param>
        public Exception(string message, System.Exception e) : base(message, e)
        {

        }
    }
}
