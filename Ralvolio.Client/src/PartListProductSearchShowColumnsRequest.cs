/*
 * Fetches the columns a product search shows, with one GET through the Microsoft Graph SDK's
 * BaseRequest; each column is a map of string keys to string values.
 */
using Microsoft.Graph;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Ralvolio.Client {
    /// <summary>
    /// Gets the columns that a product search shows from the part list.
    /// </summary>
    public class PartListProductSearchShowColumnsRequest : BaseRequest, IPartListProductSearchShowColumnsRequest {
        public PartListProductSearchShowColumnsRequest (string requestUrl, IBaseClient client) : base (requestUrl, client) { }

        public async Task<List<Dictionary<string, string>>> GetAsync () {
            Method = HttpMethods.GET;
            // String values here, unlike the object maps of the other part-list requests. A
            // ServiceException with an inner exception becomes SendRequestException, otherwise
            // ResponseException.
            try { return await SendAsync<List<Dictionary<string, string>>> (null, CancellationToken.None, HttpCompletionOption.ResponseContentRead).ConfigureAwait (false); } catch (Microsoft.Graph.ServiceException ex) { if (ex.InnerException != null) { throw new SendRequestException (ex); } else { throw new ResponseException (ex.Message, ex.RawResponseBody); } }
        }
    }
}
