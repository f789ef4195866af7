using Ralvolio.Common.Models;
using Microsoft.Graph;

namespace Ralvolio.Client
{
    /// <summary>
    /// The interface ITaskRequestBuilder.
    /// </summary>
    public interface ITaskRequestBuilder : IBaseRequestBuilder
    {
        /// <summary>
        /// Builds enqueue a job request.
        /// </summary>
        /// <param name="taskId">The task id.</param>
        /// <returns>The enqueue a job request builder.</returns>
        ITaskEnqueueRequestBuilder Enqueue(string taskId);

        /// <summary>
        /// Builds job status request.
        /// </summary>
        /// <param name="jobId">The job id.</param>
        /// <returns>The job status request builder.</returns>
        ITaskStatusRequestBuilder Status(string jobId);

        /// <summary>
        /// Builds list of belonging to single task jobs request.
        /// </summary>
        /// <param name="taskId">The task Id.</param>
        /// <returns>The jobs request builder.</returns>
        ITaskJobsRequestBuilder Jobs(string taskId);

        /// <summary>
        /// Builds cancel job request.
        /// </summary>
        /// <param name="jobId">The job id.</param>
        /// <returns>The job cancel request builder.</returns>
        ITaskCancelRequestBuilder Cancel(string jobId);
    }
}
