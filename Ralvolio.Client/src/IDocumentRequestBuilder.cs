using System.Collections.Generic;
using System.Threading.Tasks;
using Ralvolio.Common.Models;
using Microsoft.Graph;

namespace Ralvolio.Client
{
    /// <summary>
    /// The interface IDocumentRequestBuilder.
    /// </summary>
    public interface IDocumentRequestBuilder : IBaseRequestBuilder
    {
        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <returns>The built request.</returns>
        IDocumentRequest Request();

        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <param name="options">The optional arguments.</param>
        /// <returns>The built request.</returns>
        IDocumentRequest Request(IEnumerable<Option> options);

        /// <summary>
        /// Checks out document file.
        /// </summary>
        /// <returns>The checkout request collection builder.</returns>
        ICheckoutRequestBuilder Checkout { get; }
    }
    
    /// <summary>
    /// The interface IDocumentRequest.
    /// </summary>
    public interface IDocumentRequest : IBaseRequest
    {
        /// <summary>
        /// Gets the requested document data.
        /// </summary>
        /// <returns>The task to await.</returns>
        Task<Document> GetAsync();
        
        /// <summary>
        /// Upserts document file
        /// </summary>
        /// <param name="document">The document to upload.</param>
        /// <returns>The task to await.</returns>
        Task PutAsync(Document document);
    }
}
