using System;
using System.Threading.Tasks;
using Microsoft.Graph;
using System.Collections.Generic;

namespace Ralvolio.Client
{
    /// <summary>
    /// The interface IPartListProductionProcessesRequestBuilder.
    /// </summary>
    public interface IPartListProductionProcessesRequestBuilder : IBaseRequestBuilder
    {
        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <returns>The built request.</returns>
        IPartListProductionProcessesRequest Request();
    }

    /// <summary>
    /// The interface IPartListProductionProcessesRequest.
    /// </summary>
    public interface IPartListProductionProcessesRequest : IBaseRequest
    {
        /// <summary>
        /// Gets the Production process list with required data.
        /// </summary>
        /// <returns>The Production process collection in a task to await.</returns>
        Task<List<Dictionary<string, object>>> GetAsync();
    }

    /// <summary>
    /// Builds requests for the production processes.
    /// </summary>
    public class PartListProductionProcessesRequestBuilder : BaseRequestBuilder, IPartListProductionProcessesRequestBuilder {
        public PartListProductionProcessesRequestBuilder (string requestUrl, IBaseClient client) : base (requestUrl, client) { }

        public IPartListProductionProcessesRequest Request () { return new PartListProductionProcessesRequest (RequestUrl, Client); }
    }
}
