/*
 * Each call to Request creates a new ApplicationServerInfoRequest with this builder's URL and
 * client.
 */
using Ralvolio.Common.Models;

using Microsoft.Graph;

namespace Ralvolio.Client {
    public class ApplicationServerInfoRequestBuilder : BaseRequestBuilder, IApplicationServerInfoRequestBuilder {
        public ApplicationServerInfoRequestBuilder (string requestUrl, IBaseClient client) : base (requestUrl, client) { }

        public IApplicationServerInfoRequest Request () { return new ApplicationServerInfoRequest (RequestUrl, Client); }
    }
}
