using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ralvolio.Common.Models;
using Microsoft.Graph;

namespace Ralvolio.Client
{
    /// <summary>
    /// The interface IMailSendRequestBuilder.
    /// </summary>
    public interface IMailSendRequestBuilder : IBaseRequestBuilder
    {
        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <param name="options">The optional arguments.</param>
        /// <returns>The built request.</returns>
        IMailSendRequest Request(IEnumerable<Option> options);
    }

    /// <summary>
    /// The interface IMailSendRequest.
    /// </summary>
    public interface IMailSendRequest : IBaseRequest
    {
        /// <summary>
        /// Sends a new email.
        /// </summary>
        /// <param name="mail">The composed email.</param>
        /// <returns>The task to await.</returns>
        Task PostAsync(RalvolioMail mail);
    }

    /// <summary>
    /// Builds requests that send a mail.
    /// </summary>
    public class MailSendRequestBuilder : BaseRequestBuilder, IMailSendRequestBuilder {
        public MailSendRequestBuilder (string requestUrl, IBaseClient client) : base (requestUrl, client) { }

        public IMailSendRequest Request (IEnumerable<Option> options) { return new MailSendRequest (RequestUrl, Client, options); }
    }
}
