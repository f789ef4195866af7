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
}
