using System;
using System.Threading.Tasks;
using Microsoft.Graph;
using System.Collections.Generic;
using Ralvolio.Common.Models;

namespace Ralvolio.Client
{
    /// <summary>
    /// The interface IPartListAllowanceGroupsRequestBuilder.
    /// </summary>
    public interface IPartListAllowanceGroupsRequestBuilder : IBaseRequestBuilder
    {
        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <returns>The built request.</returns>
        IPartListAllowanceGroupsRequest Request();
    }

    /// <summary>
    /// The interface IPartListAllowanceGroupsRequest.
    /// </summary>
    public interface IPartListAllowanceGroupsRequest : IBaseRequest
    {
        /// <summary>
        /// Gets allowance group with required data.
        /// </summary>
        /// <returns>The allowance group collection in a task to await.</returns>
        Task<List<AllowanceGroup>> GetAsync();
    }

    /// <summary>
    /// Builds requests for the allowance groups.
    /// </summary>
    public class PartListAllowanceGroupsRequestBuilder : BaseRequestBuilder, IPartListAllowanceGroupsRequestBuilder {
        public PartListAllowanceGroupsRequestBuilder (string requestUrl, IBaseClient client) : base (requestUrl, client) { }

        public IPartListAllowanceGroupsRequest Request () { return new PartListAllowanceGroupsRequest (RequestUrl, Client); }
    }
}
