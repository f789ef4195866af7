/*
 * Fetches one job's state with a GET through the Microsoft Graph SDK's BaseRequest, deserializing
 * the reply into a JobStatus.
 */
using Ralvolio.Common.Models;
using Microsoft.Graph;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Ralvolio.Client {
    /// <summary>
    /// Gets the status of one job.
    /// </summary>
    public class TaskStatusRequest : BaseRequest, ITaskStatusRequest {
        public TaskStatusRequest (string requestUrl, IBaseClient client) : base (requestUrl, client) { }

        public async Task<JobStatus> GetAsync () {
            Method = HttpMethods.GET;
            // Sent without body; a ServiceException becomes SendRequestException when it wraps an
            // inner exception, else ResponseException carrying the raw response body.
            try { return await SendAsync<JobStatus> (null, CancellationToken.None, HttpCompletionOption.ResponseContentRead).ConfigureAwait (false); } catch (Microsoft.Graph.ServiceException ex) { if (ex.InnerException != null) { throw new SendRequestException (ex); } else { throw new ResponseException (ex.Message, ex.RawResponseBody); } }
        }
    }
}
