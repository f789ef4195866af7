using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Graph;

namespace Ralvolio.Client
{
    /// <summary>
    /// The interface ITaskJobsRequestBuilder.
    /// </summary>
    public interface ITaskJobsRequestBuilder : IBaseRequestBuilder
    {
        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <returns>The built request.</returns>
        ITaskJobsRequest Request();
    }

    /// <summary>
    /// The interface ITaskJobsRequest.
    /// </summary>
    public interface ITaskJobsRequest : IBaseRequest
    {
        /// <summary>
        /// Gets a list of jobs belonging to a single task.
        /// </summary>
        /// <returns>The list of jobIds task to await.</returns>
        Task<IEnumerable<string>> GetAsync();
    }

    /// <summary>
    /// Builds requests for the jobs of one task.
    /// </summary>
    public class TaskJobsRequestBuilder : BaseRequestBuilder, ITaskJobsRequestBuilder {
        public TaskJobsRequestBuilder (string requestUrl, IBaseClient client) : base (requestUrl, client) { }

        public ITaskJobsRequest Request () { return new TaskJobsRequest (RequestUrl, Client); }
    }
}
