using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Graph;

namespace Ralvolio.Client
{
    /// <summary>
    /// The interface IPartListProductDataRequestBuilder.
    /// </summary>
    public interface IPartListProductDataRequestBuilder : IBaseRequestBuilder
    {
        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <returns>The built request.</returns>
        IPartListProductDataRequest Request();
    }

    /// <summary>
    /// The interface IPartListProductDataRequest.
    /// </summary>
    public interface IPartListProductDataRequest : IBaseRequest
    {
        /// <summary>
        /// Gets the product data result.
        /// </summary>
        /// <returns>The product data result in a task to await.</returns>
        Task<Dictionary<string, object>> GetAsync();
    }

    /// <summary>
    /// Builds requests for the data of one product.
    /// </summary>
    public class PartListProductDataRequestBuilder : BaseRequestBuilder, IPartListProductDataRequestBuilder {
        public PartListProductDataRequestBuilder (string requestUrl, IBaseClient client) : base (requestUrl, client) { }

        public IPartListProductDataRequest Request () { return new PartListProductDataRequest (RequestUrl, Client); }
    }
}
