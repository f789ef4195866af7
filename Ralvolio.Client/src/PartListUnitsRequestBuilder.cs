using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Graph;

namespace Ralvolio.Client
{
    /// <summary>
    /// The interface IPartListUnitsRequestBuilder.
    /// </summary>
    public interface IPartListUnitsRequestBuilder : IBaseRequestBuilder
    {
        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <returns>The built request.</returns>
        IPartListUnitsRequest Request();
    }

    /// <summary>
    /// The interface IPartListUnitsRequest.
    /// </summary>
    public interface IPartListUnitsRequest : IBaseRequest
    {
        /// <summary>
        /// Gets the product unit list with required data.
        /// </summary>
        /// <returns>The units data collection in a task to await.</returns>
        Task<List<Dictionary<string, object>>> GetAsync();
    }

    /// <summary>
    /// Builds requests for the units.
    /// </summary>
    public class PartListUnitsRequestBuilder : BaseRequestBuilder, IPartListUnitsRequestBuilder {
        public PartListUnitsRequestBuilder (string requestUrl, IBaseClient client) : base (requestUrl, client) { }

        public IPartListUnitsRequest Request () { return new PartListUnitsRequest (RequestUrl, Client); }
    }
}
