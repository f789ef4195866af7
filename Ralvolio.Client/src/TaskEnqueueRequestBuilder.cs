using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ralvolio.Common.Models;
using Microsoft.Graph;

namespace Ralvolio.Client
{
    /// <summary>
    /// The interface ITaskEnqueueRequestBuilder.
    /// </summary>
    public interface ITaskEnqueueRequestBuilder : IBaseRequestBuilder
    {
        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <param name="options">The optional arguments.</param>
        /// <returns>The built request.</returns>
        ITaskEnqueueRequest Request(IEnumerable<Option> options);
    }

    /// <summary>
    /// The interface ITaskEnqueueRequest.
    /// </summary>
    public interface ITaskEnqueueRequest : IBaseRequest
    {
        /// <summary>
        /// Posts request to queue a job.
        /// </summary>
        /// <param name="arguments">The input arguments of the queued job (custom serializable object).</param>
        /// <returns>The result string in the task to await.</returns>
        Task<string> PostAsync(string arguments);
    }

    /// <summary>
    /// Builds requests that queue a job of one task.
    /// </summary>
    public class TaskEnqueueRequestBuilder : BaseRequestBuilder, ITaskEnqueueRequestBuilder {
        public TaskEnqueueRequestBuilder (string requestUrl, IBaseClient client) : base (requestUrl, client) { }

        public ITaskEnqueueRequest Request (IEnumerable<Option> options) { return new TaskEnqueueRequest (RequestUrl, Client, options); }
    }
}
