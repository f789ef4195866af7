/*
 * Creates a mail draft with one awaited POST through the Microsoft Graph SDK's BaseRequest,
 * deserializing the reply as a string.
 */
using Ralvolio.Common.Models;
using Microsoft.Graph;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Ralvolio.Client {
    /// <summary>
    /// Posts a composed mail as draft; the answer is the id of the draft.
    /// </summary>
    public class MailDraftRequest : BaseRequest, IMailDraftRequest {
        /// <summary>
        /// Options go to BaseRequest, which takes query and header options from them.
        /// </summary>
        public MailDraftRequest (string requestUrl, IBaseClient client, IEnumerable<Option> options = null) : base (requestUrl, client, options) { }

        public async Task<string> PostAsync (RalvolioMail mail) {
            Method = HttpMethods.POST;
            // A ServiceException with an inner exception becomes SendRequestException; without one
            // it becomes ResponseException with the raw response body.
            try { return await SendAsync<string> (mail, CancellationToken.None, HttpCompletionOption.ResponseContentRead).ConfigureAwait (false); } catch (Microsoft.Graph.ServiceException ex) { if (ex.InnerException != null) { throw new SendRequestException (ex); } else { throw new ResponseException (ex.Message, ex.RawResponseBody); } }
        }
    }
}
