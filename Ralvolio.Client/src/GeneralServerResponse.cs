/*
 * Carries an HTTP status code and a response message from the server.
 */
namespace Ralvolio.Client {
    public class GeneralServerResponse {
        public int HttpStatusCode { get; set; }
        public string ResponseMessage { get; set; }

        public GeneralServerResponse () { }
    }
}
