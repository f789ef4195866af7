/*
 * Builds requests for one document URL, with or without Microsoft.Graph options, and leads on to
 * that document's checkout builder.
 */
using Microsoft.Graph;
using System.Collections.Generic;

namespace Ralvolio.Client {
    public class DocumentRequestBuilder : BaseRequestBuilder, IDocumentRequestBuilder {
        public DocumentRequestBuilder (string requestUrl, IBaseClient client) : base (requestUrl, client) { }

        public IDocumentRequest Request () { return new DocumentRequest (RequestUrl, Client); }

        public IDocumentRequest Request (IEnumerable<Option> options) { return new DocumentRequest (RequestUrl, Client, options); }

        /// <summary>
        /// Each access creates a new builder whose URL has "checkout" appended.
        /// </summary>
        public ICheckoutRequestBuilder Checkout => new CheckoutRequestBuilder (AppendSegmentToRequestUrl ("checkout"), Client);
    }
}
