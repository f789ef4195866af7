using System.Threading.Tasks;
using Ralvolio.Common.Models;
using Microsoft.Graph;

namespace Ralvolio.Client
{
    /// <summary>
    /// The interface IGeneralServerRequestBuilder.
    /// </summary>
    public interface IGeneralServerRequestBuilder : IBaseRequestBuilder
    {
        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <returns>The built request.</returns>
        IGeneralServerRequest Request();
    }

    /// <summary>
    /// The interface IGeneralServerRequest.
    /// </summary>
    public interface IGeneralServerRequest : IBaseRequest
    {
        /// <summary>
        /// Performs get http request and read general server response.
        /// </summary>
        /// <returns>The server response in a task to await.</returns>
        Task<GeneralServerResponse> GetAsync();

        /// <summary>
        /// Performs post http request with given content and read general server response.
        /// </summary>
        /// <param name="content">Custom string content to perform http request.</param>
        /// <returns>The server response in a task to await.</returns>
        Task<GeneralServerResponse> PostAsync(string content);

        /// <summary>
        /// Performs put http request with given content and read general server response.
        /// </summary>
        /// <param name="content">Custom string content to perform http request.</param>
        /// <returns>The server response in a task to await.</returns>
        Task<GeneralServerResponse> PutAsync(string content);

        /// <summary>
        /// Performs delete http request with given content and read general server response.
        /// </summary>
        /// <param name="content">Custom string content to perform http request.</param>
        /// <returns>The server response in a task to await.</returns>
        Task<GeneralServerResponse> DeleteAsync(string content);
    }

    /// <summary>
    /// Builds requests for any server path below the base URL.
    /// </summary>
    public class GeneralServerRequestBuilder : BaseRequestBuilder, IGeneralServerRequestBuilder {
        public GeneralServerRequestBuilder (string requestUrl, IBaseClient client) : base (requestUrl, client) { }

        public IGeneralServerRequest Request () { return new GeneralServerRequest (RequestUrl, Client); }
    }
}
