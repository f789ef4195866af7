/*
 * HttpClient throws this when setting its base address fails with an ArgumentException.
 */
using System;

namespace Ralvolio.Client {
    public class HttpInvalidUrlException : Exception {
        public HttpInvalidUrlException (string exceptionMessage) : base (exceptionMessage) { }
    }
}
