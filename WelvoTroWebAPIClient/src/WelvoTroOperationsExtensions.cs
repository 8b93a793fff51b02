using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Rest;
using WelvoTro.WebAPI.Client.Models;

namespace WelvoTro.WebAPI.Client
{
    /// <summary>
    /// Extension methods for WelvoTroOperations.
    /// </summary>
    public static class WelvoTroOperationsExtensions
    {
            /// <summary>
            /// 统一登录
            /// </summary>
            /// <remarks>
            /// 传入用户登录的身份帐号和登录口令，进行验证登录并返回登录会话详细
            /// </remarks>
            /// <param name='user'>
            /// 用户身份验证信息
            /// </param>
            public static UserSessionInfo PostDualLogin(this IWelvoTroOperations operations, LoginUser user)
            {
                // Starting the async call on TaskScheduler.Default runs it on a thread-pool thread
                // with no SynchronizationContext, so blocking here with GetResult cannot deadlock
                // a UI or ASP.NET context waiting for the continuation. GetAwaiter().GetResult()
                // rethrows the original exception (for example HttpOperationException) rather than
                // wrapping it in an AggregateException.
                return Task.Factory.StartNew(s => ((IWelvoTroOperations)s).PostDualLoginAsync(user), operations, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default).Unwrap().GetAwaiter().GetResult();
            }

            /// <summary>
            /// 统一登录
            /// </summary>
            /// <remarks>
            /// 传入用户登录的身份帐号和登录口令，进行验证登录并返回登录会话详细
            /// </remarks>
            /// <param name='user'>
            /// 用户身份验证信息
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
            /// <return>
            /// A response object containing the response body and response headers.
            /// </return>
            public static async Task<UserSessionInfo> PostDualLoginAsync(this IWelvoTroOperations operations, LoginUser user, CancellationToken cancellationToken = default(CancellationToken))
            {
                // Passing null for custom headers sends only the headers the operations object
                // adds itself. The response is disposed when the using block ends, so only the
                // deserialized Body is kept; headers and the raw HTTP message are not available to
                // the caller.
                using (var _result = await operations.PostDualLoginWithHttpMessagesAsync(user, null, cancellationToken).ConfigureAwait(false))
                {
                    // Body is whatever the response deserialized to and may be null if the service
                    // returned no content; callers must check before use.
                    return _result.Body;
                }
            }

            /// <summary>
            /// 获取用户信息
            /// </summary>
            /// <remarks>
            /// 获取用户信息
            /// </remarks>
            /// <param name='id'>
            /// 用户ID
            /// </param>
            /// <param name='appCode'>
            /// 所属的应用编码
            /// </param>
            public static UserProfileInfo GetUserProfile(this IWelvoTroOperations operations, string id, string appCode)
            {
                // Same blocking pattern as PostDualLogin: the async call runs on the thread pool
                // and any exception surfaces unwrapped. No cancellation token can be passed
                // through this overload.
                return Task.Factory.StartNew(s => ((IWelvoTroOperations)s).GetUserProfileAsync(id, appCode), operations, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default).Unwrap().GetAwaiter().GetResult();
            }

            /// <summary>
            /// 获取用户信息
            /// </summary>
            /// <remarks>
            /// 获取用户信息
            /// </remarks>
            /// <param name='id'>
            /// 用户ID
            /// </param>
            /// <param name='appCode'>
            /// 所属的应用编码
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
            /// <return>
            /// A response object containing the response body and response headers.
            /// </return>
            public static async Task<UserProfileInfo> GetUserProfileAsync(this IWelvoTroOperations operations, string id, string appCode, CancellationToken cancellationToken = default(CancellationToken))
            {
                // Both id and appCode are forwarded unchanged; any validation of null or empty
                // values happens in the underlying operation, not here.
                using (var _result = await operations.GetUserProfileWithHttpMessagesAsync(id, appCode, null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// 检查用户会话
            /// </summary>
            /// <remarks>
            /// 检查用户的会话是否还有效，并返回用户的相关权限数据，提供检查用户执行某个操作的必要数据。
            /// </remarks>
            /// <param name='sessionID'>
            /// 用户的会话ID
            /// </param>
            /// <param name='identityPortalUserGuid'>
            /// 当前用户的唯一标识
            /// </param>
            /// <param name='appCode'>
            /// 所属的应用编码
            /// </param>
            public static UserSessionInfo GetCheckLogin(this IWelvoTroOperations operations, string sessionID, string identityPortalUserGuid, string appCode)
            {
                // Blocking form of the session check; it cannot be cancelled, because the async
                // call is started with the default token.
                return Task.Factory.StartNew(s => ((IWelvoTroOperations)s).GetCheckLoginAsync(sessionID, identityPortalUserGuid, appCode), operations, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default).Unwrap().GetAwaiter().GetResult();
            }

            /// <summary>
            /// 检查用户会话
            /// </summary>
            /// <remarks>
            /// 检查用户的会话是否还有效，并返回用户的相关权限数据，提供检查用户执行某个操作的必要数据。
            /// </remarks>
            /// <param name='sessionID'>
            /// 用户的会话ID
            /// </param>
            /// <param name='identityPortalUserGuid'>
            /// 当前用户的唯一标识
            /// </param>
            /// <param name='appCode'>
            /// 所属的应用编码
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
            /// <return>
            /// A response object containing the response body and response headers.
            /// </return>
            public static async Task<UserSessionInfo> GetCheckLoginAsync(this IWelvoTroOperations operations, string sessionID, string identityPortalUserGuid, string appCode, CancellationToken cancellationToken = default(CancellationToken))
            {
                // Disposing the response here releases the underlying HTTP content once Body has
                // been read.
                using (var _result = await operations.GetCheckLoginWithHttpMessagesAsync(sessionID, identityPortalUserGuid, appCode, null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// 获取MVC版本的用户登录Html网页
            /// </summary>
            /// <remarks>
            /// 获取MVC版本的用户登录Html网页
            /// </remarks>
            public static string GetMVCLoginPageHTMLWithHttpMessages(this IWelvoTroOperations operations)
            {
                // Unlike the other blocking wrappers, this one keeps no HttpOperationResponse to
                // dispose: it reads Body from the result directly, so only the string body reaches
                // the caller and the response object is left undisposed.
                return Task.Factory.StartNew(s => ((IWelvoTroOperations)s).GetMVCLoginPageHTMLWithHttpMessagesAsync(null, default(CancellationToken)), operations, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default).Unwrap().GetAwaiter().GetResult().Body;
            }

    }
}
