/*
 * Keeps the HTTP response beside a message. Message adds the status code when the response is not
 * successful, and adds the reason phrase whenever it is not blank.
 */
using System;
using System.Net.Http;

namespace Ralvolio.Client {
    public class HttpResponseException : Exception {
        HttpResponseMessage m_ResponseMessage;
        public HttpResponseException (string exceptionMessage, HttpResponseMessage responseMessage) : base (exceptionMessage) { m_ResponseMessage = responseMessage; }

        public override string Message {
            get {
                string result = base.Message;
                // For a 404 reply, this appends a blank line followed by "Http status code: 404 -
                // NotFound".
                if (!m_ResponseMessage.IsSuccessStatusCode) { result += string.Format ("{0}{1}Http status code: {2} - {3}", Environment.NewLine, Environment.NewLine, (int) m_ResponseMessage.StatusCode, m_ResponseMessage.StatusCode); }
                // The reason phrase is checked on its own, so it is appended even when the
                // response was successful.
                if (!string.IsNullOrWhiteSpace (m_ResponseMessage.ReasonPhrase)) { result += Environment.NewLine + Environment.NewLine + "Http response message: " + m_ResponseMessage.ReasonPhrase; }
                return result;
            }
        }
    }
}
