using System;
using System.Net.Http;
using Microsoft.Graph;

namespace Ralvolio.Client
{
    /// <summary>
    /// The class provides access to the enterprise web 'ralvolio' service API.
    /// </summary>
    public class ServiceClient : BaseClient, IServiceClient
    {
        /// <summary>
        /// Initializes a new ServiceClient with the URL of the enterprise web server and the current HttpClient.
        /// </summary>
        /// <param name="baseUrl">The base service URL with web domain.</param>
        /// <param name="httpClient">The current HttpClient (used for cookie exchange)"</param>
        public ServiceClient(string baseUrl, HttpClient httpClient)
            : base(baseUrl, httpClient)
        {
        }

        /// <summary>
        /// Get application server info
        /// </summary>
        /// <returns>The ApplicationServerInfoRequestBuilder</returns>
        public IApplicationServerInfoRequestBuilder ApplicationServerInfo =>
            new ApplicationServerInfoRequestBuilder(BaseUrl + "/app/cs/ServerInfo", this);

        /// <summary>
        /// Get company mail builder
        /// </summary>
        /// <returns>The MailRequestBuilder</returns>
        public IMailRequestBuilder Mail =>
            new MailRequestBuilder(BaseUrl + "/app/cs/mail", this);

        /// <summary>
        /// Get document builder
        /// </summary>
        /// <returns>The DocumentCollectionRequestBuilder</returns>
        public IDocumentCollectionRequestBuilder DokV =>
            new DocumentCollectionRequestBuilder(BaseUrl + "/rest/documents", this);

        /// <summary>
        /// Get part list builder
        /// </summary>
        /// <returns>The PartListRequestBuilder</returns>
        public IPartListRequestBuilder PartList =>
            new PartListRequestBuilder(BaseUrl + "/app/py/part-list", this);

        /// <summary>
        /// Get configuration builder
        /// </summary>
        /// <returns>The SettingsRequestBuilder</returns>
        public ISettingsRequestBuilder Settings =>
            new SettingsRequestBuilder(BaseUrl + "/app/cs/resources/settings", this);

        /// <summary>
        /// Get general server request builder
        /// </summary>
        /// <returns>The GeneralServerRequestBuilder</returns>
        public IGeneralServerRequestBuilder Server(string relativeUrl)
            => new GeneralServerRequestBuilder(BaseUrl + "/" + relativeUrl.Trim('/'), this);

        /// <summary>
        /// Get task builder
        /// </summary>
        /// <returns>The TaskRequestBuilder</returns>
        public ITaskRequestBuilder Task =>
            new TaskRequestBuilder(BaseUrl + "/app/cs/tasks", this);
    }
}
