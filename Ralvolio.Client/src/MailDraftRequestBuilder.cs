using System.Collections.Generic;
using System.Threading.Tasks;
using Ralvolio.Common.Models;
using Microsoft.Graph;

namespace Ralvolio.Client
{
    /// <summary>
    /// The interface IMailDraftRequestBuilder.
    /// </summary>
    public interface IMailDraftRequestBuilder : IBaseRequestBuilder
    {
        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <param name="options">The optional arguments.</param>
        /// <returns>The built request.</returns>
        IMailDraftRequest Request(IEnumerable<Option> options);
    }

    /// <summary>
    /// The interface IMailDraftRequest.
    /// </summary>
    public interface IMailDraftRequest : IBaseRequest
    {
        /// <summary>
        /// Posts composed mail as draft and return the draft email id.
        /// </summary>
        /// <param name="mail">The composed email.</param>
        /// <returns>the returned id in a task to await.</returns>
        Task<string> PostAsync(RalvolioMail mail);
    }

    /// <summary>
    /// Builds requests that save a mail as draft.
    /// </summary>
    public class MailDraftRequestBuilder : BaseRequestBuilder, IMailDraftRequestBuilder {
        public MailDraftRequestBuilder (string requestUrl, IBaseClient client) : base (requestUrl, client) { }

        public IMailDraftRequest Request (IEnumerable<Option> options) { return new MailDraftRequest (RequestUrl, Client, options); }
    }
}
