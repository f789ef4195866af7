/*
 * Selects one document in a collection by its integer id.
 */
using Microsoft.Graph;

namespace Ralvolio.Client {
    public class DocumentCollectionRequestBuilder : BaseRequestBuilder, IDocumentCollectionRequestBuilder {
        public DocumentCollectionRequestBuilder (string requestUrl, IBaseClient client) : base (requestUrl, client) { }
        /// <summary>
        /// For id 42, the string "42" is appended as a new segment of this builder's URL.
        /// </summary>
        public IDocumentRequestBuilder this [int id] { get { return new DocumentRequestBuilder (AppendSegmentToRequestUrl (string.Format ("{0}", id)), Client); } }
    }
}
