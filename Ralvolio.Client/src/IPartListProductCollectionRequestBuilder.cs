using Microsoft.Graph;
using Ralvolio.Common.Models;

namespace Ralvolio.Client
{
    /// <summary>
    /// The interface IPartListProductCollectionRequestBuilder.
    /// </summary>
    public interface IPartListProductCollectionRequestBuilder : Microsoft.Graph.IBaseRequestBuilder
    {
        /// <summary>
        /// Builds the product collection.
        /// </summary>
        /// <param name="pdId">The product id.</param>
        /// <returns>The product data request builder.</returns>
        IPartListProductDataRequestBuilder this[int pdId] { get; }
    }

    /// <summary>
    /// The product id becomes the next URL segment, for example ".../product-data/42".
    /// </summary>
    public class PartListProductCollectionRequestBuilder : BaseRequestBuilder, IPartListProductCollectionRequestBuilder {
        public PartListProductCollectionRequestBuilder (string requestUrl, IBaseClient client) : base (requestUrl, client) { }

        public IPartListProductDataRequestBuilder this [int pdId] { get { return new PartListProductDataRequestBuilder (AppendSegmentToRequestUrl (string.Format ("{0}", pdId)), Client); } }
    }
}
