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

    /// <summary>
    /// Builds requests that cancel one job.
    /// </summary>
    public class TaskCancelRequestBuilder : BaseRequestBuilder, ITaskCancelRequestBuilder {
        public TaskCancelRequestBuilder (string requestUrl, IBaseClient client) : base (requestUrl, client) { }

        public ITaskCancelRequest Request () { return new TaskCancelRequest (RequestUrl, Client); }
    }
}
