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
}
