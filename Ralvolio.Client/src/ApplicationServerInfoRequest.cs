/*
 * Sends a GET to the request URL through the Microsoft.Graph request base class and deserializes
 * the reply body into a ServerInfoResult.
 */
using Ralvolio.Common.Models;

using Microsoft.Graph;

using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Ralvolio.Client {
    public class ApplicationServerInfoRequest : BaseRequest, IApplicationServerInfoRequest {
        public ApplicationServerInfoRequest (string requestUrl, IBaseClient client) : base (requestUrl, client) { }

        /// <summary>
        /// This overload passes CancellationToken.None, so the request it starts cannot be
        /// cancelled.
        /// </summary>
        public Task<ServerInfoResult> GetAsync () { return GetAsync (System.Threading.CancellationToken.None); }

        public async Task<ServerInfoResult> GetAsync (CancellationToken cancellationToken) {
            Method = HttpMethods.GET;
            // There is no request body, and the reply is buffered completely before it is
            // deserialized.
            return await SendAsync<ServerInfoResult> (null, cancellationToken, HttpCompletionOption.ResponseContentRead).ConfigureAwait (false);
        }
    }
}
