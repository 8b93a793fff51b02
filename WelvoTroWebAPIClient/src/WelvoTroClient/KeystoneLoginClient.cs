using System;
using System.Net;
using System.Configuration;

namespace WelvoTro.WebAPI.Client.WelvoTroClient
{
    /// <summary>
    /// Client that exposes only the Keystone login call, built from the same SERVICE_URL setting as
    /// WelvoTroClient.
    /// </summary>
    public class KeystoneLoginClient : ClientClient
    {
        #region Constructor
        /// <summary>
        /// KeystoneLoginClient consturctor
        /// </summary>
        public KeystoneLoginClient()
            : base(new Uri(ConfigurationManager.AppSettings["SERVICE_URL"].ToString()), new AnonymousCredential())
        {
            // Like WelvoTroClient, this changes the TLS setting for the whole process as a side
            // effect of construction.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
        }
        #endregion


        #region KeystoneLoginApi
       /// <summary>
        /// The function handles both Keystone and PA Login and returns the computed session values
        /// </summary>
        /// <param name='user'>User.</param>
        public WelvoTro.WebAPI.Client.Models.UserSessionInfo Login(WelvoTro.WebAPI.Client.Models.LoginUser user)
        {
            // Login opens a fresh client on each call rather than using this instance's connection
            // settings.
            Keystonelogin keystonelogin = new Keystonelogin(new ClientClient(new Uri(ConfigurationManager.AppSettings["SERVICE_URL"].ToString()), new AnonymousCredential()));
            // Only UserSessionInfo is kept from the login result.
            return keystonelogin.Login(user).UserSessionInfo;
        }

        #endregion
    }
}
