/*
 * Fetches the material groups with one GET through the Microsoft Graph SDK's BaseRequest; each
 * group arrives as an untyped key-value map.
 */
using Microsoft.Graph;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Ralvolio.Client {
    /// <summary>
    /// Gets the material groups from the part list.
    /// </summary>
    public class PartListMaterialGroupsRequest : BaseRequest, IPartListMaterialGroupsRequest {
        public PartListMaterialGroupsRequest (string requestUrl, IBaseClient client) : base (requestUrl, client) { }

        public async Task<List<Dictionary<string, object>>> GetAsync () {
            Method = HttpMethods.GET;
            // The reply is buffered, then deserialized; a ServiceException wrapping an inner one
            // becomes SendRequestException, else ResponseException with message and raw body.
            try { return await SendAsync<List<Dictionary<string, object>>> (null, CancellationToken.None, HttpCompletionOption.ResponseContentRead).ConfigureAwait (false); } catch (Microsoft.Graph.ServiceException ex) { if (ex.InnerException != null) { throw new SendRequestException (ex); } else { throw new ResponseException (ex.Message, ex.RawResponseBody); } }
        }
    }
}
