/*
 * Fetches a task's job ids with one GET through the Microsoft Graph SDK's BaseRequest,
 * deserializing the reply as a sequence of strings.
 */
using Microsoft.Graph;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Ralvolio.Client {
    /// <summary>
    /// Gets the ids of the jobs of one task.
    /// </summary>
    public class TaskJobsRequest : BaseRequest, ITaskJobsRequest {
        public TaskJobsRequest (string requestUrl, IBaseClient client) : base (requestUrl, client) { }

        public async Task<IEnumerable<string>> GetAsync () {
            Method = HttpMethods.GET;
            // Null body, buffered reply; a ServiceException with an inner exception becomes
            // SendRequestException, otherwise ResponseException with message and raw body.
            try { return await SendAsync<IEnumerable<string>> (null, CancellationToken.None, HttpCompletionOption.ResponseContentRead).ConfigureAwait (false); } catch (Microsoft.Graph.ServiceException ex) { if (ex.InnerException != null) { throw new SendRequestException (ex); } else { throw new ResponseException (ex.Message, ex.RawResponseBody); } }
        }
    }
}
