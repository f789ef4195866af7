using Microsoft.Graph;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Ralvolio.Client {
    /// <summary>
    /// Posts the job arguments as they are; the answer is the id of the queued job.
    /// </summary>
    public class TaskEnqueueRequest : BaseRequest, ITaskEnqueueRequest {
        public TaskEnqueueRequest (string requestUrl, IBaseClient client, IEnumerable<Option> options = null) : base (requestUrl, client, options) { }

        public async Task<string> PostAsync (string arguments) {
            Method = HttpMethods.POST;
            try { return await SendAsync<string> (arguments, CancellationToken.None, HttpCompletionOption.ResponseContentRead).ConfigureAwait (false); } catch (Microsoft.Graph.ServiceException ex) { if (ex.InnerException != null) { throw new SendRequestException (ex); } else { throw new ResponseException (ex.Message, ex.RawResponseBody); } }
        }
    }
}
