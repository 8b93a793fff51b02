/*
 * Groups the login-related models: a row for an active user session, a set of Keystone login links
 * and help desk contacts, a login result, and terms agreement data. The classes only hold values
 * and share no state.
 */
using System;

namespace COPOSWeb.Repository.ViewModel.Login
{
    public class ActiveUserViewModel
    {
        public string Username { get; set; }

        public DateTime LoginDate { get; set; }

        public string AgencyName { get; set; }

        public string PhoneNumber { get; set; }

        public string CurrentPage { get; set; }
        
        public string WorkTypeName { get; set; }
    }

    public class KeystoneResourcesViewModel
    {
        public string KeystoneLoginWebsiteUrl { get; set; }

        public string KeystoneLoginForgotUserNameUrl { get; set; }

        public string KeystoneLoginForgotPasswordUrl { get; set; }

        public string KeystoneLoginRegistrationUrl { get; set; }

        public string KeystoneLoginSupportUrl { get; set; }

        public string KeystoneLoginMigrationUrl { get; set; }

        public string KeystoneLoginHavingTroubleUrl { get; set; }

        public string KeystoneLoginHelpDeskPhoneNumber { get; set; }

        public string KeystoneLoginHelpDeskEmail { get; set; }
    }

    public class LoginViewModel
    {
        /// <summary>
        /// LoginSuccess and LoginFailedMessage are set separately, and nothing here clears the
        /// message on success.
        /// </summary>
        public bool LoginSuccess { get; set; }
        
        public string LoginFailedMessage { get; set; }

        /// <summary>
        /// TimeoutDate and ExpirationDate are non-nullable DateTime values, so an unset one reads
        /// as DateTime.MinValue rather than null.
        /// </summary>
        public DateTime TimeoutDate { get; set; }

        /// <summary>
        /// UserLoginGuid is a Guid, while KeystoneGuid below is kept as a string.
        /// </summary>
        public Guid UserLoginGuid { get; set; }

        public bool CoposAccessApproved { get; set; }

        public string KeystoneGuid { get; set; }

        public DateTime ExpirationDate { get; set; }

        public bool UserAgreementSigned { get; set; }
    }

    public class TermsViewModel
    {
        public string CurrentAgreementFilePath { get; set; }

        public string UserFullName { get; set; }
    }
}
