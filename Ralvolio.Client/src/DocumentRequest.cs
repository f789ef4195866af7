/*
 * Downloads a Document with GET, or uploads one as JSON with PUT, at a single document URL.
 * Microsoft.Graph ServiceException failures are rethrown as SendRequestException or
 * ResponseException, the same way CheckoutRequest does.
 */
using Microsoft.Graph;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Ralvolio.Client {
    public class DocumentRequest : BaseRequest, IDocumentRequest {
        public DocumentRequest (string requestUrl, IBaseClient client, IEnumerable<Option> options = null) : base (requestUrl, client, options) { }
        public async Task<Document> GetAsync () {
            Method = HttpMethods.GET;
            try { return await SendAsync<Document> (null, CancellationToken.None, HttpCompletionOption.ResponseContentRead).ConfigureAwait (false); } catch (Microsoft.Graph.ServiceException ex) { if (ex.InnerException != null) { throw new SendRequestException (ex); } else { throw new ResponseException (ex.Message, ex.RawResponseBody); } }
        }

        public async Task PutAsync (Document document) {
            Method = HttpMethods.PUT;
            // The content type marks the serialized Document as JSON. Nothing is read from the
            // reply into a result, so a successful call only completes the task.
            ContentType = "application/json";
            try { await SendAsync (document, CancellationToken.None, HttpCompletionOption.ResponseContentRead).ConfigureAwait (false); } catch (Microsoft.Graph.ServiceException ex) { if (ex.InnerException != null) { throw new SendRequestException (ex); } else { throw new ResponseException (ex.Message, ex.RawResponseBody); } }
        }
    }
}
