namespace WelvoTro.WebAPI.Client
{
    using Microsoft.Rest;
    using Models;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// WelvoTroOperations operations: the combined Keystone and PA login calls, each one route
    /// under api/WelvoTro/.
    /// </summary>
    public partial interface IWelvoTroOperations
    {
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
        /// <exception cref="Microsoft.Rest.HttpOperationException">
        /// Thrown when the operation returned an invalid status code
        /// </exception>
        /// <exception cref="Microsoft.Rest.SerializationException">
        /// Thrown when unable to deserialize the response
        /// </exception>
        Task<HttpOperationResponse<UserSessionInfo>> PostDualLoginWithHttpMessagesAsync(LoginUser user, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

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
        /// <exception cref="Microsoft.Rest.HttpOperationException">
        /// Thrown when the operation returned an invalid status code
        /// </exception>
        /// <exception cref="Microsoft.Rest.SerializationException">
        /// Thrown when unable to deserialize the response
        /// </exception>
        Task<HttpOperationResponse<UserProfileInfo>> GetUserProfileWithHttpMessagesAsync(string id, string appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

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
        /// <exception cref="Microsoft.Rest.HttpOperationException">
        /// Thrown when the operation returned an invalid status code
        /// </exception>
        /// <exception cref="Microsoft.Rest.SerializationException">
        /// Thrown when unable to deserialize the response
        /// </exception>
        Task<HttpOperationResponse<UserSessionInfo>> GetCheckLoginWithHttpMessagesAsync(string sessionID, string identityPortalUserGuid, string appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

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
        /// <exception cref="Microsoft.Rest.HttpOperationException">
        /// Thrown when the operation returned an invalid status code
        /// </exception>
        /// <exception cref="Microsoft.Rest.SerializationException">
        /// Thrown when unable to deserialize the response
        /// </exception>
        Task<HttpOperationResponse<string>> GetMVCLoginPageHTMLWithHttpMessagesAsync(Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));
    }
}
