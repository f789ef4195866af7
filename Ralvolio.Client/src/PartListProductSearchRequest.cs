/*
 * Runs a product search with a GET through the Microsoft Graph SDK's BaseRequest; every product
 * found arrives as an untyped key-value map.
 */
using Microsoft.Graph;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Ralvolio.Client {
    /// <summary>
    /// Gets the products that the search options find from the part list.
    /// </summary>
    public class PartListProductSearchRequest : BaseRequest, IPartListProductSearchRequest {
        /// <summary>
        /// The search criteria come in as options, which BaseRequest takes as query or header
        /// options; with null none are added.
        /// </summary>
        public PartListProductSearchRequest (string requestUrl, IBaseClient client, IEnumerable<Option> options = null) : base (requestUrl, client, options) { }

        public async Task<List<Dictionary<string, object>>> GetAsync () {
            Method = HttpMethods.GET;
            // Null body; a ServiceException wrapping an inner one becomes SendRequestException,
            // otherwise ResponseException with message and raw body.
            try { return await SendAsync<List<Dictionary<string, object>>> (null, CancellationToken.None, HttpCompletionOption.ResponseContentRead).ConfigureAwait (false); } catch (Microsoft.Graph.ServiceException ex) { if (ex.InnerException != null) { throw new SendRequestException (ex); } else { throw new ResponseException (ex.Message, ex.RawResponseBody); } }
        }
    }
}
