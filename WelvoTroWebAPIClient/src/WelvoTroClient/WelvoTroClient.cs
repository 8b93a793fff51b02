using Microsoft.Rest;
using Newtonsoft.Json;
using System;
using System.Configuration;
using System.Net;

namespace WelvoTro.WebAPI.Client.WelvoTroClient
{
    /// <summary>
    /// Client facade whose methods each make one blocking call to the service named by the
    /// SERVICE_URL app setting.
    /// </summary>
    public class WelvoTroClient : ClientClient
    {
        #region Constructor
        /// <summary>
        /// WelvoTroClient consturctor
        /// </summary>
        public WelvoTroClient()
            : base(new Uri(ConfigurationManager.AppSettings["SERVICE_URL"].ToString()), new AnonymousCredential())
        {
            // Setting SecurityProtocol is process-wide, so creating this client forces TLS 1.2 on
            // every later connection in the application, not just this one.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
        }
        #endregion


        #region WelvoTroApi
        /// <summary>
        /// The function handles both Keystone and PA Login and returns the computed session values
        /// </summary>
        /// <param name='user'>User.</param>
        public WelvoTro.WebAPI.Client.Models.UserSessionInfo DualLogin(WelvoTro.WebAPI.Client.Models.LoginUser user)
        {
            return WelvoTroOperationsExtensions.PostDualLogin(this.WelvoTroOperations, user);
        }


        /// <summary>
        /// The function handles both Keystone and PA Login and returns the computed session values
        /// </summary>
        public WelvoTro.WebAPI.Client.Models.UserSessionInfo Login(WelvoTro.WebAPI.Client.Models.LoginUser user)
        {
            // Builds a second underlying client from the same SERVICE_URL setting instead of
            // reusing this instance; a missing setting throws a NullReferenceException at
            // ToString.
            Keystonelogin keystonelogin = new Keystonelogin(new ClientClient(new Uri(ConfigurationManager.AppSettings["SERVICE_URL"].ToString()), new AnonymousCredential()));
            // Only the session part of the login result is returned; the profile part is
            // discarded.
            return keystonelogin.Login(user).UserSessionInfo;

        }


        /// <summary>
        /// The function validates a session for users who have already signed in
        /// </summary>
        public WelvoTro.WebAPI.Client.Models.UserSessionInfo CheckLogin(string sessionID, string identityPortalUserGuid, string appCode)
        {
            // All three arguments are passed to the service as strings, so any parsing of the id
            // and Guid happens on the service side.
            return WelvoTroOperationsExtensions.GetCheckLogin(this.WelvoTroOperations, sessionID, identityPortalUserGuid, appCode);
        }

        /// <summary>
        /// The function logout both Keystoneand PA Login
        /// </summary>
        public System.Nullable<bool> Logout(System.Int32 sessionID, System.String userName, System.Guid appCode)
        {
            // Goes through the Keystone login operations although the method is described as
            // ending both logins; the result is null-able, so callers must handle a null as well
            // as true and false.
            return KeystoneloginExtensions.LogOut(this.Keystonelogin, sessionID, userName, appCode);
        }

        /// <summary>
        /// The function gets the user's profile 
        /// </summary>
        public WelvoTro.WebAPI.Client.Models.UserProfileInfo GetUserProfile(string userId, string appCode)
        {
            return WelvoTroOperationsExtensions.GetUserProfile(this.WelvoTroOperations, userId, appCode);
        }

        /// <summary>
        /// The function gets the HTML for the login page
        /// </summary>
        public string GetMVCLoginPageHTML()
        {
            // Returns the page markup as a raw string; this client neither parses nor alters it.
            string html = WelvoTroOperationsExtensions.GetMVCLoginPageHTMLWithHttpMessages(this.WelvoTroOperations);
            return html;
        }

        #endregion
    }
}
