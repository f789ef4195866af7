using System.Threading.Tasks;
using Microsoft.Graph;

namespace Ralvolio.Client
{
    /// <summary>
    /// The interface ICheckoutRequestBuilder.
    /// </summary>
    public interface ICheckoutRequestBuilder : IBaseRequestBuilder
    {
        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <returns>The built request.</returns>
        ICheckoutRequest Request();
    }

    /// <summary>
    /// The interface ICheckoutRequest.
    /// </summary>
    public interface ICheckoutRequest : IBaseRequest
    {
        /// <summary>
        /// Handles post (check out) request.
        /// </summary>
        /// <returns>The checkout document result in a task to await.</returns>
        Task<Checkout> PostAsync();

        /// <summary>
        /// Handles delete (check in) request.
        /// </summary>
        /// <returns>The checkout document result in a task to await.</returns>
        Task<Checkout> DeleteAsync();
    }
}
