/*
 * Wraps a failure together with its inner exception. When the inner exception is an
 * AggregateException, Message puts the base message first and then each inner message on its own
 * line.
 */
using System;
using System.Linq;

namespace Ralvolio.Client {
    public class HttpRequestException : Exception {
        public HttpRequestException (string exceptionMessage, System.Exception innerException) : base (exceptionMessage, innerException) { }

        public override string Message {
            get {
                if (InnerException is AggregateException aggregateException) return string.Join (Environment.NewLine, aggregateException.InnerExceptions.Select (x => x.Message).Prepend (base.Message));
                return base.Message;
            }
        }
    }
}
