using System.Threading.Tasks;
using Ralvolio.Common.Models;
using Microsoft.Graph;

namespace Ralvolio.Client
{
    /// <summary>
    /// The interface IApplicationServerInfoRequestBuilder.
    /// </summary>
    public interface IApplicationServerInfoRequestBuilder : IBaseRequestBuilder
    {
        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <returns>The built request.</returns>
        IApplicationServerInfoRequest Request();
    }
    
    /// <summary>
    /// The interface IApplicationServerInfoRequest.
    /// </summary>
    public interface IApplicationServerInfoRequest : IBaseRequest
    {
        /// <summary>
        /// Gets the result.
        /// </summary>
        /// <returns>The task to await.</returns>
        Task<ServerInfoResult> GetAsync();
    }
}
