using System;
using System.Threading.Tasks;
using Microsoft.Graph;
using System.Collections.Generic;

namespace Ralvolio.Client
{
    /// <summary>
    /// The interface IPartListUnitCalculationsRequestBuilder.
    /// </summary>
    public interface IPartListUnitCalculationsRequestBuilder : IBaseRequestBuilder
    {
        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <returns>The built request.</returns>
        IPartListUnitCalculationsRequest Request();
    }

    /// <summary>
    /// The interface IPartListUnitCalculationsRequest.
    /// </summary>
    public interface IPartListUnitCalculationsRequest : IBaseRequest
    {
        /// <summary>
        /// Gets the baseunit list with required data.
        /// </summary>
        /// <returns>The baseunit data collection in a task to await.</returns>
        Task<List<Dictionary<string, object>>> GetAsync();
    }

    /// <summary>
    /// Builds requests for the unit calculations.
    /// </summary>
    public class PartListUnitCalculationsRequestBuilder : BaseRequestBuilder, IPartListUnitCalculationsRequestBuilder {
        public PartListUnitCalculationsRequestBuilder (string requestUrl, IBaseClient client) : base (requestUrl, client) { }

        public IPartListUnitCalculationsRequest Request () { return new PartListUnitCalculationsRequest (RequestUrl, Client); }
    }
}
