using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Graph;

namespace Ralvolio.Client
{
    /// <summary>
    /// The interface IPartListProductSearchShowColumnsRequestBuilder.
    /// </summary>
    public interface IPartListProductSearchShowColumnsRequestBuilder : IBaseRequestBuilder
    {
        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <returns>The built request.</returns>
        IPartListProductSearchShowColumnsRequest Request();
    }

    /// <summary>
    /// The interface IPartListProductSearchShowColumnsRequest.
    /// </summary>
    public interface IPartListProductSearchShowColumnsRequest : IBaseRequest
    {
        /// <summary>
        /// Gets the show columns list.
        /// </summary>
        /// <returns>The show columns result in a task to await.</returns>
        Task<List<Dictionary<string, string>>> GetAsync();
    }

    /// <summary>
    /// Builds requests for the columns that a product search shows.
    /// </summary>
    public class PartListProductSearchShowColumnsRequestBuilder : BaseRequestBuilder, IPartListProductSearchShowColumnsRequestBuilder {
        public PartListProductSearchShowColumnsRequestBuilder (string requestUrl, IBaseClient client) : base (requestUrl, client) { }

        public IPartListProductSearchShowColumnsRequest Request () { return new PartListProductSearchShowColumnsRequest (RequestUrl, Client); }
    }
}
