/*
 * Wraps one server endpoint in the Microsoft Graph SDK's BaseRequest and offers GET, POST, PUT and
 * DELETE on it, each deserializing the reply into a GeneralServerResponse. Each method sets the
 * inherited Method before SendAsync, so one instance can be used for several verbs in turn. All
 * four translate a ServiceException the same way: one that wraps an inner exception becomes
 * SendRequestException, one without becomes ResponseException carrying the message and raw
 * response body.
 */
using Microsoft.Graph;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Ralvolio.Client {
    /// <summary>
    /// Sends the given content as it is and reads the status and message that the server reports.
    /// </summary>
    public class GeneralServerRequest : BaseRequest, IGeneralServerRequest {
        public GeneralServerRequest (string requestUrl, IBaseClient client) : base (requestUrl, client) { }

        /// <summary>
        /// Passes null as the body, so the GET carries no content.
        /// </summary>
        public async Task<GeneralServerResponse> GetAsync () {
            Method = HttpMethods.GET;
            // ResponseContentRead buffers the whole answer before it is deserialized;
            // CancellationToken.None means callers cannot cancel the call.
            try { return await SendAsync<GeneralServerResponse> (null, CancellationToken.None, HttpCompletionOption.ResponseContentRead).ConfigureAwait (false); } catch (Microsoft.Graph.ServiceException ex) { if (ex.InnerException != null) { throw new SendRequestException (ex); } else { throw new ResponseException (ex.Message, ex.RawResponseBody); } }
        }

        public async Task<GeneralServerResponse> PostAsync (string content) {
            Method = HttpMethods.POST;
            try { return await SendAsync<GeneralServerResponse> (content, CancellationToken.None, HttpCompletionOption.ResponseContentRead).ConfigureAwait (false); } catch (Microsoft.Graph.ServiceException ex) { if (ex.InnerException != null) { throw new SendRequestException (ex); } else { throw new ResponseException (ex.Message, ex.RawResponseBody); } }
        }

        public async Task<GeneralServerResponse> PutAsync (string content) {
            Method = HttpMethods.PUT;
            try { return await SendAsync<GeneralServerResponse> (content, CancellationToken.None, HttpCompletionOption.ResponseContentRead).ConfigureAwait (false); } catch (Microsoft.Graph.ServiceException ex) { if (ex.InnerException != null) { throw new SendRequestException (ex); } else { throw new ResponseException (ex.Message, ex.RawResponseBody); } }
        }

        /// <summary>
        /// Unlike TaskCancelRequest, this DELETE carries the given content as its body.
        /// </summary>
        public async Task<GeneralServerResponse> DeleteAsync (string content) {
            Method = HttpMethods.DELETE;
            try { return await SendAsync<GeneralServerResponse> (content, CancellationToken.None, HttpCompletionOption.ResponseContentRead).ConfigureAwait (false); } catch (Microsoft.Graph.ServiceException ex) { if (ex.InnerException != null) { throw new SendRequestException (ex); } else { throw new ResponseException (ex.Message, ex.RawResponseBody); } }
        }
    }
}
