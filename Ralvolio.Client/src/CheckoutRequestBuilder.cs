/*
 * Builds a CheckoutRequest for the URL that DocumentRequestBuilder.Checkout forms by appending
 * "checkout".
 */
using Microsoft.Graph;

namespace Ralvolio.Client {
    public class CheckoutRequestBuilder : BaseRequestBuilder, ICheckoutRequestBuilder {
        public CheckoutRequestBuilder (string requestUrl, IBaseClient client) : base (requestUrl, client) { }

        public ICheckoutRequest Request () { return new CheckoutRequest (RequestUrl, Client); }
    }
}
