/*
 * Sends a POST or a DELETE to a checkout URL and reads the reply as a Checkout. Microsoft.Graph
 * ServiceException failures are turned into this library's own exceptions.
 */
using Microsoft.Graph;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Ralvolio.Client {
    public class CheckoutRequest : BaseRequest, ICheckoutRequest {
        public  CheckoutRequest(string requestUrl, IBaseClient client) : base (requestUrl, client) { }

        public async Task<Checkout> PostAsync () {
            Method = HttpMethods.POST;
            // If the ServiceException has an inner exception, the whole exception is wrapped in
            // SendRequestException. Without one, only its message and raw response body are passed
            // to ResponseException.
            try { return await SendAsync<Checkout> (null, CancellationToken.None, HttpCompletionOption.ResponseContentRead).ConfigureAwait (false); } catch (Microsoft.Graph.ServiceException ex) { if (ex.InnerException != null) { throw new SendRequestException (ex); } else { throw new ResponseException (ex.Message, ex.RawResponseBody); } }
        }

        public async Task<Checkout> DeleteAsync () {
            Method = HttpMethods.DELETE;
            try { return await SendAsync<Checkout> (null, CancellationToken.None, HttpCompletionOption.ResponseContentRead).ConfigureAwait (false); } catch (Microsoft.Graph.ServiceException ex) { if (ex.InnerException != null) { throw new SendRequestException (ex); } else { throw new ResponseException (ex.Message, ex.RawResponseBody); } }
        }
    }
}
