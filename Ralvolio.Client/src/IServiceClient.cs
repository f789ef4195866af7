using System.Net.Http;
using Microsoft.Graph;

namespace Ralvolio.Client
{
    /// <summary>
    /// The IServiceClient contract.
    /// </summary>
    public interface IServiceClient : IBaseClient
    {
        /// <summary>
        /// Gets the IApplicationServerInfoRequestBuilder
        /// </summary>
        IApplicationServerInfoRequestBuilder ApplicationServerInfo { get; }

        /// <summary>
        /// Gets the IMailRequestBuilder
        /// </summary>
        IMailRequestBuilder Mail { get; }

        /// <summary>
        /// Gets the IDocumentCollectionRequestBuilder
        /// </summary>
        IDocumentCollectionRequestBuilder DokV { get; }
        
        /// <summary>
        /// Gets the IPartListRequestBuilder
        /// </summary>
        IPartListRequestBuilder PartList { get; }

        /// <summary>
        /// Gets the ISettingsRequestBuilder
        /// </summary>
        ISettingsRequestBuilder Settings { get; }

        /// <summary>
        /// Gets the IGeneralServerRequestBuilder
        /// </summary>
        IGeneralServerRequestBuilder Server(string relativeUrl);

        /// <summary>
        /// Gets the ITaskRequestBuilder
        /// </summary>
        ITaskRequestBuilder Task { get; }
    }
}
