namespace WelvoTro.WebAPI.Client
{
    using Microsoft.Rest;
    using Microsoft.Rest.Serialization;
    using Newtonsoft.Json;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Client for the Keystone sign-in service. Every route is relative to BaseUri, so a base
    /// address with a path (for example http://host/KeystoneAPI/) keeps that path in front of
    /// "api/...".
    /// </summary>
    public partial class ClientClient : ServiceClient<ClientClient>
    {
        /// <summary>
        /// The base URI of the service.
        /// </summary>
        public System.Uri BaseUri { get; set; }

        /// <summary>
        /// Gets or sets json serialization settings.
        /// </summary>
        public JsonSerializerSettings SerializationSettings { get; private set; }

        /// <summary>
        /// Gets or sets json deserialization settings.
        /// </summary>
        public JsonSerializerSettings DeserializationSettings { get; private set; }

        /// <summary>
        /// Credentials that are applied to every request before it is sent.
        /// </summary>
        public ServiceClientCredentials Credentials { get; private set; }

        /// <summary>
        /// Gets the IKeystonelogin operations (routes under api/Keystonelogin/).
        /// </summary>
        public virtual IKeystonelogin Keystonelogin { get; private set; }

        /// <summary>
        /// Gets the IWelvoTroOperations operations (routes under api/WelvoTro/).
        /// </summary>
        public virtual IWelvoTroOperations WelvoTroOperations { get; private set; }

        /// <summary>
        /// Initializes a new instance of the ClientClient class.
        /// </summary>
        /// <param name='baseUri'>
        /// Required. The base URI of the service.
        /// </param>
        /// <param name='credentials'>
        /// Required. Credentials applied to every request; AnonymousCredential adds nothing.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown when a required parameter is null
        /// </exception>
        public ClientClient(System.Uri baseUri, ServiceClientCredentials credentials)
            : base()
        {
            if (baseUri == null)
            {
                throw new System.ArgumentNullException("baseUri");
            }
            if (credentials == null)
            {
                throw new System.ArgumentNullException("credentials");
            }
            Keystonelogin = new Keystonelogin(this);
            WelvoTroOperations = new WelvoTroOperations(this);
            BaseUri = baseUri;
            // Dates travel as ISO 8601 and null members are left out of request bodies, so the
            // service sees only the fields a caller set.
            SerializationSettings = new JsonSerializerSettings
            {
                Formatting = Formatting.Indented,
                DateFormatHandling = DateFormatHandling.IsoDateFormat,
                DateTimeZoneHandling = DateTimeZoneHandling.Utc,
                NullValueHandling = NullValueHandling.Ignore,
                ReferenceLoopHandling = ReferenceLoopHandling.Serialize,
                ContractResolver = new ReadOnlyJsonContractResolver(),
                Converters = new List<JsonConverter>
                    {
                        new Iso8601TimeSpanConverter()
                    }
            };
            DeserializationSettings = new JsonSerializerSettings
            {
                DateFormatHandling = DateFormatHandling.IsoDateFormat,
                DateTimeZoneHandling = DateTimeZoneHandling.Utc,
                NullValueHandling = NullValueHandling.Ignore,
                ReferenceLoopHandling = ReferenceLoopHandling.Serialize,
                ContractResolver = new ReadOnlyJsonContractResolver(),
                Converters = new List<JsonConverter>
                    {
                        new Iso8601TimeSpanConverter()
                    }
            };
            Credentials = credentials;
            Credentials.InitializeServiceClient(this);
        }

        /// <summary>
        /// Adds "name=value" to the query string. Strings go as they are, everything else (Guid,
        /// int, bool, DateTime) the way the serializer writes it, without the quotes; both are
        /// URL-escaped. A null value is left out, so the service sees the parameter as missing.
        /// </summary>
        internal void AddQueryParameter(IList<string> queryParameters, string name, object value)
        {
            if (value == null)
            {
                return;
            }
            string text = value as string;
            if (text == null)
            {
                text = SafeJsonConvert.SerializeObject(value, SerializationSettings).Trim('"');
            }
            queryParameters.Add(string.Format("{0}={1}", name, System.Uri.EscapeDataString(text)));
        }

        /// <summary>
        /// Sends one operation and reads its answer. Only 200 counts as success; any other status
        /// ends in an HttpOperationException that carries the request and the response. The body
        /// of a 200 is deserialized into T, except that a string operation answered with
        /// something other than JSON (an HTML page) gets the raw text.
        /// </summary>
        /// <param name='operationName'>Name used for tracing.</param>
        /// <param name='method'>HTTP method.</param>
        /// <param name='path'>Route relative to BaseUri, e.g. "api/Keystonelogin/Login".</param>
        /// <param name='queryParameters'>Already escaped "name=value" pairs.</param>
        /// <param name='body'>Object sent as the JSON body, or null for none.</param>
        /// <param name='tracingParameters'>Parameters reported to ServiceClientTracing.</param>
        /// <param name='customHeaders'>Headers that will be added to request.</param>
        /// <param name='cancellationToken'>The cancellation token.</param>
        /// <exception cref="HttpOperationException">
        /// Thrown when the operation returned an invalid status code
        /// </exception>
        /// <exception cref="SerializationException">
        /// Thrown when unable to deserialize the response
        /// </exception>
        internal async Task<HttpOperationResponse<T>> SendOperationAsync<T>(string operationName, HttpMethod method, string path, IList<string> queryParameters, object body, Dictionary<string, object> tracingParameters, Dictionary<string, List<string>> customHeaders, CancellationToken cancellationToken)
        {
            // Tracing
            bool _shouldTrace = ServiceClientTracing.IsEnabled;
            string _invocationId = null;
            if (_shouldTrace)
            {
                _invocationId = ServiceClientTracing.NextInvocationId.ToString();
                tracingParameters.Add("cancellationToken", cancellationToken);
                ServiceClientTracing.Enter(_invocationId, this, operationName, tracingParameters);
            }
            // Construct URL
            var _baseUrl = BaseUri.AbsoluteUri;
            var _url = new System.Uri(new System.Uri(_baseUrl + (_baseUrl.EndsWith("/") ? "" : "/")), path).ToString();
            if (queryParameters.Count > 0)
            {
                _url += "?" + string.Join("&", queryParameters);
            }
            // Create HTTP transport objects
            var _httpRequest = new HttpRequestMessage();
            HttpResponseMessage _httpResponse = null;
            _httpRequest.Method = method;
            _httpRequest.RequestUri = new System.Uri(_url);
            // Set Headers
            if (customHeaders != null)
            {
                foreach (var _header in customHeaders)
                {
                    if (_httpRequest.Headers.Contains(_header.Key))
                    {
                        _httpRequest.Headers.Remove(_header.Key);
                    }
                    _httpRequest.Headers.TryAddWithoutValidation(_header.Key, _header.Value);
                }
            }

            // Serialize Request
            string _requestContent = null;
            if (body != null)
            {
                _requestContent = SafeJsonConvert.SerializeObject(body, SerializationSettings);
                _httpRequest.Content = new StringContent(_requestContent, System.Text.Encoding.UTF8);
                _httpRequest.Content.Headers.ContentType = MediaTypeHeaderValue.Parse("application/json; charset=utf-8");
            }
            // Set Credentials
            if (Credentials != null)
            {
                cancellationToken.ThrowIfCancellationRequested();
                await Credentials.ProcessHttpRequestAsync(_httpRequest, cancellationToken).ConfigureAwait(false);
            }
            // Send Request
            if (_shouldTrace)
            {
                ServiceClientTracing.SendRequest(_invocationId, _httpRequest);
            }
            cancellationToken.ThrowIfCancellationRequested();
            _httpResponse = await HttpClient.SendAsync(_httpRequest, cancellationToken).ConfigureAwait(false);
            if (_shouldTrace)
            {
                ServiceClientTracing.ReceiveResponse(_invocationId, _httpResponse);
            }
            System.Net.HttpStatusCode _statusCode = _httpResponse.StatusCode;
            cancellationToken.ThrowIfCancellationRequested();
            string _responseContent = null;
            if ((int)_statusCode != 200)
            {
                var ex = new HttpOperationException(string.Format("Operation returned an invalid status code '{0}'", _statusCode));
                if (_httpResponse.Content != null)
                {
                    _responseContent = await _httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
                }
                else
                {
                    _responseContent = string.Empty;
                }
                ex.Request = new HttpRequestMessageWrapper(_httpRequest, _requestContent);
                ex.Response = new HttpResponseMessageWrapper(_httpResponse, _responseContent);
                if (_shouldTrace)
                {
                    ServiceClientTracing.Error(_invocationId, ex);
                }
                _httpRequest.Dispose();
                _httpResponse.Dispose();
                throw ex;
            }
            // Create Result
            var _result = new HttpOperationResponse<T>();
            _result.Request = _httpRequest;
            _result.Response = _httpResponse;
            // Deserialize Response
            _responseContent = await _httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
            var _mediaType = _httpResponse.Content.Headers.ContentType == null ? null : _httpResponse.Content.Headers.ContentType.MediaType;
            if (typeof(T) == typeof(string) && _mediaType != null && !_mediaType.EndsWith("json"))
            {
                _result.Body = (T)(object)_responseContent;
            }
            else
            {
                try
                {
                    _result.Body = SafeJsonConvert.DeserializeObject<T>(_responseContent, DeserializationSettings);
                }
                catch (JsonException ex)
                {
                    _httpRequest.Dispose();
                    _httpResponse.Dispose();
                    throw new SerializationException("Unable to deserialize the response.", _responseContent, ex);
                }
            }
            if (_shouldTrace)
            {
                ServiceClientTracing.Exit(_invocationId, _result);
            }
            return _result;
        }
    }
}
