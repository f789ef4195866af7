using System;
using System.Threading.Tasks;
using Ralvolio.Common.Models;
using Microsoft.Graph;

namespace Ralvolio.Client
{
    /// <summary>
    /// The interface ITaskStatusRequestBuilder.
    /// </summary>
    public interface ITaskStatusRequestBuilder : IBaseRequestBuilder
    {
        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <returns>The built request.</returns>
        ITaskStatusRequest Request();
    }

    /// <summary>
    /// The interface ITaskStatusRequest.
    /// </summary>
    public interface ITaskStatusRequest : IBaseRequest
    {
        /// <summary>
        /// Sends get the status of the job request.
        /// </summary>
        /// <returns>The job status in the task to await.</returns>
        Task<JobStatus> GetAsync();
    }
}
