using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Graph;

namespace Ralvolio.Client
{
    /// <summary>
    /// The interface IPartListProductSearchRequestBuilder.
    /// </summary>
    public interface IPartListProductSearchRequestBuilder : IBaseRequestBuilder
    {
        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <returns>The built request.</returns>
        IPartListProductSearchRequest Request(IEnumerable<Option> options);
    }

    /// <summary>
    /// The interface IPartListProductSearchRequest.
    /// </summary>
    public interface IPartListProductSearchRequest : IBaseRequest
    {
        /// <summary>
        /// Gets the product data result.
        /// </summary>
        /// <returns>The product data result in a task to await.</returns>
        Task<List<Dictionary<string, object>>> GetAsync();
    }

    /// <summary>
    /// Builds requests for the products that the search options find.
    /// </summary>
    public class PartListProductSearchRequestBuilder : BaseRequestBuilder, IPartListProductSearchRequestBuilder {
        public PartListProductSearchRequestBuilder (string requestUrl, IBaseClient client) : base (requestUrl, client) { }

        public IPartListProductSearchRequest Request (IEnumerable<Option> options) { return new PartListProductSearchRequest (RequestUrl, Client, options); }
    }
}
