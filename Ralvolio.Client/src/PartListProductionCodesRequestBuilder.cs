using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Graph;

namespace Ralvolio.Client
{
    /// <summary>
    /// The interface IPartListProductionCodesRequestBuilder.
    /// </summary>
    public interface IPartListProductionCodesRequestBuilder : IBaseRequestBuilder
    {
        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <returns>The built request.</returns>
        IPartListProductionCodesRequest Request();
    }

    /// <summary>
    /// The interface IPartListProductionCodesRequest.
    /// </summary>
    public interface IPartListProductionCodesRequest : IBaseRequest
    {
        /// <summary>
        /// Gets the production code list with required data.
        /// </summary>
        /// <returns>The production code data collection in a task to await.</returns>
        Task<List<Dictionary<string, object>>> GetAsync();
    }

    /// <summary>
    /// Builds requests for the production codes.
    /// </summary>
    public class PartListProductionCodesRequestBuilder : BaseRequestBuilder, IPartListProductionCodesRequestBuilder {
        public PartListProductionCodesRequestBuilder (string requestUrl, IBaseClient client) : base (requestUrl, client) { }

        public IPartListProductionCodesRequest Request () { return new PartListProductionCodesRequest (RequestUrl, Client); }
    }
}
