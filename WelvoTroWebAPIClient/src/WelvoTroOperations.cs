namespace WelvoTro.WebAPI.Client
{
    using Microsoft.Rest;
    using Models;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// WelvoTroOperations operations. Operations named Get... are GET requests and PostDualLogin is
    /// a POST; a model parameter is the JSON body, every simple parameter goes in the query string.
    /// </summary>
    public partial class WelvoTroOperations : IServiceOperations<ClientClient>, IWelvoTroOperations
    {
        /// <summary>
        /// Initializes a new instance of the WelvoTroOperations class.
        /// </summary>
        /// <param name='client'>
        /// Reference to the service client.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown when a required parameter is null
        /// </exception>
        public WelvoTroOperations(ClientClient client)
        {
            if (client == null)
            {
                throw new System.ArgumentNullException("client");
            }
            Client = client;
        }

        /// <summary>
        /// Gets a reference to the ClientClient
        /// </summary>
        public ClientClient Client { get; private set; }

        /// <summary>
        /// Dual login: checks the user's name and password and returns the session (统一登录)
        /// </summary>
        /// <remarks>
        /// POST api/WelvoTro/PostDualLogin
        /// </remarks>
        /// <param name='user'>
        /// Sent as the JSON body.
        /// </param>
        /// <param name='customHeaders'>
        /// The headers that will be added to request.
        /// </param>
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        /// <exception cref="HttpOperationException">
        /// Thrown when the operation returned an invalid status code
        /// </exception>
        /// <exception cref="SerializationException">
        /// Thrown when unable to deserialize the response
        /// </exception>
        /// <exception cref="ValidationException">
        /// Thrown when a required parameter is null
        /// </exception>
        public async Task<HttpOperationResponse<UserSessionInfo>> PostDualLoginWithHttpMessagesAsync(LoginUser user, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (user == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "user");
            }
            var _tracingParameters = new Dictionary<string, object>
            {
                { "user", user },
            };
            var _queryParameters = new List<string>();
            return await Client.SendOperationAsync<UserSessionInfo>("PostDualLogin", HttpMethod.Post, "api/WelvoTro/PostDualLogin", _queryParameters, user, _tracingParameters, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the user's profile (获取用户信息)
        /// </summary>
        /// <remarks>
        /// GET api/WelvoTro/GetUserProfile
        /// </remarks>
        /// <param name='id'>
        /// Sent in the query string.
        /// </param>
        /// <param name='appCode'>
        /// Sent in the query string.
        /// </param>
        /// <param name='customHeaders'>
        /// The headers that will be added to request.
        /// </param>
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        /// <exception cref="HttpOperationException">
        /// Thrown when the operation returned an invalid status code
        /// </exception>
        /// <exception cref="SerializationException">
        /// Thrown when unable to deserialize the response
        /// </exception>
        public async Task<HttpOperationResponse<UserProfileInfo>> GetUserProfileWithHttpMessagesAsync(string id, string appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var _tracingParameters = new Dictionary<string, object>
            {
                { "id", id },
                { "appCode", appCode },
            };
            var _queryParameters = new List<string>();
            Client.AddQueryParameter(_queryParameters, "id", id);
            Client.AddQueryParameter(_queryParameters, "appCode", appCode);
            return await Client.SendOperationAsync<UserProfileInfo>("GetUserProfile", HttpMethod.Get, "api/WelvoTro/GetUserProfile", _queryParameters, null, _tracingParameters, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Checks whether the user's session is still valid (检查用户会话)
        /// </summary>
        /// <remarks>
        /// GET api/WelvoTro/GetCheckLogin
        /// </remarks>
        /// <param name='sessionID'>
        /// Sent in the query string.
        /// </param>
        /// <param name='identityPortalUserGuid'>
        /// Sent in the query string.
        /// </param>
        /// <param name='appCode'>
        /// Sent in the query string.
        /// </param>
        /// <param name='customHeaders'>
        /// The headers that will be added to request.
        /// </param>
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        /// <exception cref="HttpOperationException">
        /// Thrown when the operation returned an invalid status code
        /// </exception>
        /// <exception cref="SerializationException">
        /// Thrown when unable to deserialize the response
        /// </exception>
        public async Task<HttpOperationResponse<UserSessionInfo>> GetCheckLoginWithHttpMessagesAsync(string sessionID, string identityPortalUserGuid, string appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var _tracingParameters = new Dictionary<string, object>
            {
                { "sessionID", sessionID },
                { "identityPortalUserGuid", identityPortalUserGuid },
                { "appCode", appCode },
            };
            var _queryParameters = new List<string>();
            Client.AddQueryParameter(_queryParameters, "sessionID", sessionID);
            Client.AddQueryParameter(_queryParameters, "identityPortalUserGuid", identityPortalUserGuid);
            Client.AddQueryParameter(_queryParameters, "appCode", appCode);
            return await Client.SendOperationAsync<UserSessionInfo>("GetCheckLogin", HttpMethod.Get, "api/WelvoTro/GetCheckLogin", _queryParameters, null, _tracingParameters, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the HTML of the MVC login page (获取MVC版本的用户登录Html网页)
        /// </summary>
        /// <remarks>
        /// GET api/WelvoTro/GetMVCLoginPageHTML
        /// </remarks>
        /// <param name='customHeaders'>
        /// The headers that will be added to request.
        /// </param>
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        /// <exception cref="HttpOperationException">
        /// Thrown when the operation returned an invalid status code
        /// </exception>
        /// <exception cref="SerializationException">
        /// Thrown when unable to deserialize the response
        /// </exception>
        public async Task<HttpOperationResponse<string>> GetMVCLoginPageHTMLWithHttpMessagesAsync(Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var _tracingParameters = new Dictionary<string, object>();
            var _queryParameters = new List<string>();
            return await Client.SendOperationAsync<string>("GetMVCLoginPageHTML", HttpMethod.Get, "api/WelvoTro/GetMVCLoginPageHTML", _queryParameters, null, _tracingParameters, customHeaders, cancellationToken).ConfigureAwait(false);
        }
    }
}
