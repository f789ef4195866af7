using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Graph;

namespace Ralvolio.Client
{
    /// <summary>
    /// The interface IPartListMaterialGroupsRequestBuilder.
    /// </summary>
    public interface IPartListMaterialGroupsRequestBuilder : IBaseRequestBuilder
    {
        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <returns>The built request.</returns>
        IPartListMaterialGroupsRequest Request();
    }

    /// <summary>
    /// The interface IPartListMaterialGroupsRequest.
    /// </summary>
    public interface IPartListMaterialGroupsRequest : IBaseRequest
    {
        /// <summary>
        /// Gets the material group list with required data.
        /// </summary>
        /// <returns>The material group collection in a task to await.</returns>
        Task<List<Dictionary<string, object>>> GetAsync();
    }

    /// <summary>
    /// Builds requests for the material groups.
    /// </summary>
    public class PartListMaterialGroupsRequestBuilder : BaseRequestBuilder, IPartListMaterialGroupsRequestBuilder {
        public PartListMaterialGroupsRequestBuilder (string requestUrl, IBaseClient client) : base (requestUrl, client) { }

        public IPartListMaterialGroupsRequest Request () { return new PartListMaterialGroupsRequest (RequestUrl, Client); }
    }
}
