/*
 * Sends a DELETE without body to the request URL through the Microsoft Graph SDK's BaseRequest and
 * completes once the server has answered.
 */
using Microsoft.Graph;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Ralvolio.Client {
    /// <summary>
    /// Cancels one job.
    /// </summary>
    public class TaskCancelRequest : BaseRequest, ITaskCancelRequest {
        public TaskCancelRequest (string requestUrl, IBaseClient client) : base (requestUrl, client) { }

        public async Task DeleteAsync () {
            Method = HttpMethods.DELETE;
            // No result is returned; a ServiceException wrapping an inner one becomes
            // SendRequestException, otherwise ResponseException.
            try { await SendAsync (null, CancellationToken.None, HttpCompletionOption.ResponseContentRead).ConfigureAwait (false); } catch (Microsoft.Graph.ServiceException ex) { if (ex.InnerException != null) { throw new SendRequestException (ex); } else { throw new ResponseException (ex.Message, ex.RawResponseBody); } }
        }
    }
}
