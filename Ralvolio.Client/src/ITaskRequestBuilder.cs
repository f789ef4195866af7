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

    /// <summary>
    /// Builds the task requests: the action is a segment below ".../tasks", followed by the task or job id.
    /// </summary>
    public class TaskRequestBuilder : BaseRequestBuilder, ITaskRequestBuilder {
        public TaskRequestBuilder (string requestUrl, IBaseClient client) : base (requestUrl, client) { }

        public ITaskEnqueueRequestBuilder Enqueue (string taskId) { return new TaskEnqueueRequestBuilder (AppendSegmentToRequestUrl ("enqueue/" + System.Uri.EscapeDataString (taskId)), Client); }

        public ITaskStatusRequestBuilder Status (string jobId) { return new TaskStatusRequestBuilder (AppendSegmentToRequestUrl ("status/" + System.Uri.EscapeDataString (jobId)), Client); }

        public ITaskJobsRequestBuilder Jobs (string taskId) { return new TaskJobsRequestBuilder (AppendSegmentToRequestUrl ("jobs/" + System.Uri.EscapeDataString (taskId)), Client); }

        public ITaskCancelRequestBuilder Cancel (string jobId) { return new TaskCancelRequestBuilder (AppendSegmentToRequestUrl ("cancel/" + System.Uri.EscapeDataString (jobId)), Client); }
    }
}
