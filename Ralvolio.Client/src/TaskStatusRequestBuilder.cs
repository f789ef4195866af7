using Microsoft.Graph;

namespace Ralvolio.Client
{
    /// <summary>
    /// The type TaskStatusRequestBuilder.
    /// </summary>
    public class TaskStatusRequestBuilder : BaseRequestBuilder, ITaskStatusRequestBuilder
    {
        /// <summary>
        /// Constructs a new TaskStatusRequestBuilder.
        /// </summary>
        /// <param name="requestUrl">The URL for the builder.</param>
        /// <param name="client">The <see cref="IBaseClient"/> for handling requests.</param>
        public TaskStatusRequestBuilder(string requestUrl, IBaseClient client) : base(requestUrl, client)
        {
        }

        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <returns>The built request.</returns>
        public ITaskStatusRequest Request()
        {
            // Each call returns a new request bound to this builder's URL and client; the builder
            // keeps no request state of its own.
            return new TaskStatusRequest(RequestUrl, Client);
        }
    }
}
