/*
 * Fetches the allowance groups with one GET through the Microsoft Graph SDK's BaseRequest, typed
 * as a list of AllowanceGroup.
 */
using Microsoft.Graph;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Ralvolio.Client {
    /// <summary>
    /// Gets the allowance groups from the part list.
    /// </summary>
    public class PartListAllowanceGroupsRequest : BaseRequest, IPartListAllowanceGroupsRequest {
        public PartListAllowanceGroupsRequest (string requestUrl, IBaseClient client) : base (requestUrl, client) { }

        public async Task<List<AllowanceGroup>> GetAsync () {
            Method = HttpMethods.GET;
            // Null body and buffered reply; a ServiceException with an inner exception becomes
            // SendRequestException, otherwise ResponseException with the raw body.
            try { return await SendAsync<List<AllowanceGroup>> (null, CancellationToken.None, HttpCompletionOption.ResponseContentRead).ConfigureAwait (false); } catch (Microsoft.Graph.ServiceException ex) { if (ex.InnerException != null) { throw new SendRequestException (ex); } else { throw new ResponseException (ex.Message, ex.RawResponseBody); } }
        }
    }
}
