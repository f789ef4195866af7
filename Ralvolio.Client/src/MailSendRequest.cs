/*
 * Sends a mail with one POST through the Microsoft Graph SDK's BaseRequest; the reply is not
 * turned into a value.
 */
using Ralvolio.Common.Models;
using Microsoft.Graph;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Ralvolio.Client {
    /// <summary>
    /// Posts a composed mail to be sent.
    /// </summary>
    public class MailSendRequest : BaseRequest, IMailSendRequest {
        /// <summary>
        /// Any options are handed to BaseRequest unchanged.
        /// </summary>
        public MailSendRequest (string requestUrl, IBaseClient client, IEnumerable<Option> options = null) : base (requestUrl, client, options) { }

        public async Task PostAsync (RalvolioMail mail) {
            Method = HttpMethods.POST;
            // Non-generic SendAsync completes without a result; a ServiceException maps to
            // SendRequestException when it wraps an inner exception, else to ResponseException.
            try { await SendAsync (mail, CancellationToken.None, HttpCompletionOption.ResponseContentRead).ConfigureAwait (false); } catch (Microsoft.Graph.ServiceException ex) { if (ex.InnerException != null) { throw new SendRequestException (ex); } else { throw new ResponseException (ex.Message, ex.RawResponseBody); } }
        }
    }
}
