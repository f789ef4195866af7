/*
 * Fetches the server's Settings with one GET through the Microsoft Graph SDK's BaseRequest,
 * deserializing the reply into that type.
 */
using Ralvolio.Common;
using Microsoft.Graph;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Ralvolio.Client {
    /// <summary>
    /// Gets the server settings.
    /// </summary>
    public class SettingsRequest : BaseRequest, ISettingsRequest {
        public SettingsRequest (string requestUrl, IBaseClient client) : base (requestUrl, client) { }

        public async Task<Settings> GetAsync () {
            Method = HttpMethods.GET;
            // Whole reply buffered, no cancellation; a ServiceException with an inner exception
            // becomes SendRequestException, otherwise ResponseException with the raw body.
            try { return await SendAsync<Settings> (null, CancellationToken.None, HttpCompletionOption.ResponseContentRead).ConfigureAwait (false); } catch (Microsoft.Graph.ServiceException ex) { if (ex.InnerException != null) { throw new SendRequestException (ex); } else { throw new ResponseException (ex.Message, ex.RawResponseBody); } }
        }
    }
}
