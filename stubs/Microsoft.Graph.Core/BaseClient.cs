// Stand-in for the older Microsoft.Graph core client classes: only the members that
// Ralvolio.Client calls.
using System.Net.Http;

namespace Microsoft.Graph
{
    /// <summary>
    /// A client that request builders and requests send through.
    /// </summary>
    public interface IBaseClient
    {
        string BaseUrl { get; }

        HttpClient HttpClient { get; }
    }

    /// <summary>
    /// Holds the service's base URL and the HttpClient that every request is sent with, so its
    /// cookies and headers go along.
    /// </summary>
    public class BaseClient : IBaseClient
    {
        public BaseClient(string baseUrl, HttpClient httpClient)
        {
            BaseUrl = baseUrl.TrimEnd('/');
            HttpClient = httpClient;
        }

        public string BaseUrl { get; }

        public HttpClient HttpClient { get; }
    }

    /// <summary>
    /// Builds the URL of a resource below its parent's.
    /// </summary>
    public interface IBaseRequestBuilder
    {
        IBaseClient Client { get; }

        string RequestUrl { get; }

        string AppendSegmentToRequestUrl(string urlSegment);
    }

    public class BaseRequestBuilder : IBaseRequestBuilder
    {
        public BaseRequestBuilder(string requestUrl, IBaseClient client)
        {
            RequestUrl = requestUrl;
            Client = client;
        }

        public IBaseClient Client { get; }

        public string RequestUrl { get; }

        /// <summary>
        /// For example "documents" and "42" give "documents/42".
        /// </summary>
        public string AppendSegmentToRequestUrl(string urlSegment)
        {
            return RequestUrl + "/" + urlSegment;
        }
    }

    /// <summary>
    /// A name and value that a request puts on its query string.
    /// </summary>
    public class Option
    {
        public Option(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public string Value { get; }
    }

    public enum HttpMethods
    {
        GET,
        POST,
        PUT,
        DELETE
    }
}
