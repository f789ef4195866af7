// Stand-in for the older Microsoft.Graph core request class: sends over the client's HttpClient
// and writes and reads JSON with System.Text.Json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Microsoft.Graph
{
    /// <summary>
    /// The base of the request interfaces.
    /// </summary>
    public interface IBaseRequest
    {
    }

    /// <summary>
    /// One request to RequestUrl with its options on the query string. A string body is sent as it
    /// is, any other body as JSON; a string result is the body as it is, any other result is read
    /// from JSON.
    /// </summary>
    public class BaseRequest : IBaseRequest
    {
        private static readonly JsonSerializerOptions ms_JsonOptions = new JsonSerializerOptions(JsonSerializerDefaults.Web);

        private readonly List<Option> m_QueryOptions;

        public BaseRequest(string requestUrl, IBaseClient client, IEnumerable<Option> options = null)
        {
            RequestUrl = requestUrl;
            Client = client;
            m_QueryOptions = options?.ToList() ?? new List<Option>();
        }

        public string ContentType { get; set; } = "application/json";

        public HttpMethods Method { get; set; } = HttpMethods.GET;

        public string RequestUrl { get; }

        public IBaseClient Client { get; }

        /// <summary>
        /// The request URL with the options as query parameters, each name and value escaped.
        /// </summary>
        private Uri GetRequestUri()
        {
            if (m_QueryOptions.Count == 0)
            {
                return new Uri(RequestUrl);
            }

            return new Uri(RequestUrl + "?" + string.Join("&", m_QueryOptions.Select(option => Uri.EscapeDataString(option.Name) + "=" + Uri.EscapeDataString(option.Value ?? ""))));
        }

        public async Task SendAsync(object serializableObject, CancellationToken cancellationToken, HttpCompletionOption completionOption = HttpCompletionOption.ResponseContentRead)
        {
            using (await SendRequestAsync(serializableObject, cancellationToken, completionOption).ConfigureAwait(false)) { }
        }

        public async Task<T> SendAsync<T>(object serializableObject, CancellationToken cancellationToken, HttpCompletionOption completionOption = HttpCompletionOption.ResponseContentRead)
        {
            using (var response = await SendRequestAsync(serializableObject, cancellationToken, completionOption).ConfigureAwait(false))
            {
                var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (typeof(T) == typeof(string))
                {
                    return (T)(object)body;
                }

                try
                {
                    return JsonSerializer.Deserialize<T>(body, ms_JsonOptions);
                }
                catch (JsonException e)
                {
                    throw new ServiceException("The response could not be read as " + typeof(T).Name + ": " + e.Message) { RawResponseBody = body };
                }
            }
        }

        /// <summary>
        /// A failure to send becomes a ServiceException with the cause as inner exception; an error
        /// status becomes one without inner exception and with the body as RawResponseBody.
        /// </summary>
        private async Task<HttpResponseMessage> SendRequestAsync(object serializableObject, CancellationToken cancellationToken, HttpCompletionOption completionOption)
        {
            HttpResponseMessage response;
            using (var request = new HttpRequestMessage(new HttpMethod(Method.ToString()), GetRequestUri()))
            {
                if (serializableObject != null)
                {
                    var body = serializableObject as string ?? JsonSerializer.Serialize(serializableObject, serializableObject.GetType(), ms_JsonOptions);
                    request.Content = new StringContent(body, Encoding.UTF8);
                    request.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(ContentType) { CharSet = "utf-8" };
                }

                try
                {
                    response = await Client.HttpClient.SendAsync(request, completionOption, cancellationToken).ConfigureAwait(false);
                }
                catch (System.Exception e)
                {
                    throw new ServiceException("An error occurred sending the request.", e);
                }
            }

            if (!response.IsSuccessStatusCode)
            {
                var rawBody = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                var statusCode = response.StatusCode;
                response.Dispose();
                throw new ServiceException(string.Format("The server answered {0} ({1}).", (int)statusCode, statusCode)) { RawResponseBody = rawBody };
            }

            return response;
        }
    }

    /// <summary>
    /// A request that failed: sending it (InnerException set) or the server's answer
    /// (RawResponseBody set).
    /// </summary>
    public class ServiceException : System.Exception
    {
        public ServiceException(string message, System.Exception innerException = null) : base(message, innerException)
        {
        }

        public string RawResponseBody { get; set; }
    }
}
