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
}
