/*
 * Two enums nest inside a sealed class, so callers name them Enums.WelvoTroResponseCode and
 * Enums.IdStore. Every member has an explicit number, so values stored or sent as plain ints keep
 * their meaning if members are reordered.
 */
namespace WelvoTro.WebAPI.Client.WelvoTroClient.Models
{
    /// <summary>
    /// ID Store values 
    /// </summary>
    public sealed class Enums
    {
        /// <summary>
        /// Holds no state; the nested enums are used without an instance.
        /// </summary>
        public Enums()
        {
         
        }

        /// <summary>
        /// Defines response codes.
        /// </summary>
        public enum WelvoTroResponseCode
        {
            /// <summary>
            /// The only negative code. The others run without gaps from 0 to 30.
            /// </summary>
            OTHER_ERROR = -1,
            /// <summary>
            /// Zero is also default(WelvoTroResponseCode), so an unset field of this type reads as
            /// OK.
            /// </summary>
            OK = 0,
            USERNAME_USED = 1,
            EMAIL_ADDRESS_USED = 2,
            USERNAME_AND_EMAIL_USED = 3,
            INVALID_EMAIL_ADDRESS = 4,
            INVALID_USERNAME = 5,
            INCORRECT_PASSWORD = 6,
            SESSION_NOT_DELETED = 7,
            INVALID_SESSION_ID = 8,
            INVALID_EMAIL = 9,
            INVALID_USER_ID = 10,
            INVALID_ANSWER = 11,
            USER_NOT_LOGGED_IN = 12,
            PASSWORD_USED =  13,
	        UPDATES_NOT_ALLOWED = 14,
            INVALID_VALUE=15,
            INVALID_AD_INFO = 16,
            SEND_EMAIL_FAILED = 17,
            RESET_PASSWORD_FAILED =  18,
            NUMBER_OF_TRYS_EXCEEDED = 19,
            INVALID_SITE = 20,
            INVALID_PHONE =  21,
            INVALID_FAX = 22,
            ACCOUNT_LOCKED = 23,
            ACCOUNT_DISABLED = 24,
            USERNAME_NOT_FOUND = 25,
            RESET_PASSWORD_FAILED_NO_CONTACT = 26,
            RESET_PASSWORD_FAILED_PASSWORD_POLICY = 27,
            RESET_PASSWORD_FAILED_PREVIOUS_PASSWORD = 28,
            ACCOUNT_MIGRATION_REQUIRED = 29,
            PALOGN_KEYSTONE_LINK_EXISTS = 30,
    }
        /// <summary>
        /// Defines values for IdStore.
        /// </summary>
        public enum IdStore
        {
            /// <summary>
            /// PaLogin is 0, the enum default, so an uninitialised IdStore reads as PaLogin.
            /// </summary>
            PaLogin = 0,
            KeystoneID = 1
        }
    }
}
