using Ralvolio.Common.Models;
using Microsoft.Graph;

namespace Ralvolio.Client
{
    /// <summary>
    /// The interface IMailRequestBuilder.
    /// </summary>
    public interface IMailRequestBuilder : IBaseRequestBuilder
    {
        /// <summary>
        /// Gets the request builder of send email collection function
        /// </summary>
        /// <returns>The IMailSendRequestBuilder</returns>
        IMailSendRequestBuilder Send { get; }

        /// <summary>
        /// Gets the request builder of save email draft collection function
        /// </summary>
        /// <returns>The IMailDraftRequestBuilder</returns>
        IMailDraftRequestBuilder Draft { get; }
    }

    /// <summary>
    /// Builds the mail requests below ".../mail".
    /// </summary>
    public class MailRequestBuilder : BaseRequestBuilder, IMailRequestBuilder {
        public MailRequestBuilder (string requestUrl, IBaseClient client) : base (requestUrl, client) { }

        public IMailSendRequestBuilder Send => new MailSendRequestBuilder (AppendSegmentToRequestUrl ("send"), Client);

        public IMailDraftRequestBuilder Draft => new MailDraftRequestBuilder (AppendSegmentToRequestUrl ("draft"), Client);
    }
}
