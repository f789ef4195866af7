using System;
using System.Threading.Tasks;
using Microsoft.Graph;

namespace Ralvolio.Client
{
    /// <summary>
    /// The interface ITaskCancelRequestBuilder.
    /// </summary>
    public interface ITaskCancelRequestBuilder : IBaseRequestBuilder
    {
        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <returns>The built request.</returns>
        ITaskCancelRequest Request();
    }

    /// <summary>
    /// The interface ITaskCancelRequest.
    /// </summary>
    public interface ITaskCancelRequest : IBaseRequest
    {
        /// <summary>
        /// Sends a cancel job request.
        /// </summary>
        /// <returns>The task to await.</returns>
        Task DeleteAsync();
    }
}
