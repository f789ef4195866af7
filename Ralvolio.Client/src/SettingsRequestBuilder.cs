using System.Threading.Tasks;
using Ralvolio.Common;
using Microsoft.Graph;

namespace Ralvolio.Client
{
    /// <summary>
    /// The interface ISettingsRequestBuilder.
    /// </summary>
    public interface ISettingsRequestBuilder : IBaseRequestBuilder
    {
        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <returns>The built request.</returns>
        ISettingsRequest Request();
    }

    /// <summary>
    /// The interface ISettingsRequest.
    /// </summary>
    public interface ISettingsRequest : IBaseRequest
    {
        /// <summary>
        /// Gets the requested configuration data.
        /// </summary>
        /// <returns>The task to await.</returns>
        Task<Settings> GetAsync();
    }

    /// <summary>
    /// Builds requests for the server settings.
    /// </summary>
    public class SettingsRequestBuilder : BaseRequestBuilder, ISettingsRequestBuilder {
        public SettingsRequestBuilder (string requestUrl, IBaseClient client) : base (requestUrl, client) { }

        public ISettingsRequest Request () { return new SettingsRequest (RequestUrl, Client); }
    }
}
