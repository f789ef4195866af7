using Microsoft.Graph;

namespace Ralvolio.Client
{
    /// <summary>
    /// The interface IDocumentCollectionRequestBuilder.
    /// </summary>
    public interface IDocumentCollectionRequestBuilder : IBaseRequestBuilder
    {
        /// <summary>
        /// Builds document collection.
        /// </summary>
        /// <param name="id">The document id.</param>
        /// <returns>The document builder with file data.</returns>
        IDocumentRequestBuilder this[int id] { get; }
    }
}
