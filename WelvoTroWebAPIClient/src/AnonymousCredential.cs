namespace WelvoTro.WebAPI.Client
{
    using Microsoft.Rest;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Credentials for the sign-in service's calls, which carry no authentication of their own:
    /// the user's name and password travel in the login body, and the session id in the query.
    /// </summary>
    public class AnonymousCredential : ServiceClientCredentials
    {
        /// <summary>
        /// Leaves the request as it is: no Authorization header or other credential is added.
        /// </summary>
        /// <param name='request'>The HTTP request message about to be sent.</param>
        /// <param name='cancellationToken'>The cancellation token.</param>
        public override Task ProcessHttpRequestAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new System.ArgumentNullException("request");
            }
            cancellationToken.ThrowIfCancellationRequested();
            return Task.CompletedTask;
        }
    }
}
