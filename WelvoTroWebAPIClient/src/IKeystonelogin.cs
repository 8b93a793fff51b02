namespace WelvoTro.WebAPI.Client
{
    using Microsoft.Rest;
    using Models;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Keystonelogin operations: the Keystone sign-in calls, each one route under
    /// api/Keystonelogin/.
    /// </summary>
    public partial interface IKeystonelogin
    {
        /// <summary>
        /// Login with Two Factor
        /// </summary>
        /// <remarks>
        /// POST api/Keystonelogin/LoginOTP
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
        Task<HttpOperationResponse<UserSessionProfileInfo>> LoginOTPWithHttpMessagesAsync(LoginUser user, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Login
        /// </summary>
        /// <remarks>
        /// POST api/Keystonelogin/Login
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
        Task<HttpOperationResponse<UserSessionProfileInfo>> LoginWithHttpMessagesAsync(LoginUser user, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// LogOut
        /// </summary>
        /// <remarks>
        /// POST api/Keystonelogin/LogOut
        /// </remarks>
        /// <param name='sessionID'>
        /// Sent in the query string.
        /// </param>
        /// <param name='userName'>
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
        Task<HttpOperationResponse<bool?>> LogOutWithHttpMessagesAsync(int sessionID, string userName, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// CheckSession
        /// </summary>
        /// <remarks>
        /// GET api/Keystonelogin/CheckSession
        /// </remarks>
        /// <param name='sessionID'>
        /// Sent in the query string.
        /// </param>
        /// <param name='keystoneIdUserGuid'>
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
        Task<HttpOperationResponse<GeneralResponse>> CheckSessionWithHttpMessagesAsync(int sessionID, System.Guid keystoneIdUserGuid, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// GetSessionInfo
        /// </summary>
        /// <remarks>
        /// GET api/Keystonelogin/GetSessionInfo
        /// </remarks>
        /// <param name='sessionID'>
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
        Task<HttpOperationResponse<UserSessionInfo>> GetSessionInfoWithHttpMessagesAsync(int sessionID, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// ResetFailedAttempts
        /// </summary>
        /// <remarks>
        /// POST api/Keystonelogin/ResetFailedAttempts
        /// </remarks>
        /// <param name='keystoneIdUserGuid'>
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
        Task<HttpOperationResponse<GeneralResponse>> ResetFailedAttemptsWithHttpMessagesAsync(System.Guid keystoneIdUserGuid, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// GetRBMFASecurityQuestion
        /// </summary>
        /// <remarks>
        /// GET api/Keystonelogin/GetRBMFASecurityQuestion
        /// </remarks>
        /// <param name='keystoneIdUserGuid'>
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
        Task<HttpOperationResponse<RBMFASecurityQuestionsAnswer>> GetRBMFASecurityQuestionWithHttpMessagesAsync(System.Guid keystoneIdUserGuid, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// VerifyRBMFASecurityQuestion
        /// </summary>
        /// <remarks>
        /// POST api/Keystonelogin/VerifyRBMFASecurityQuestion
        /// </remarks>
        /// <param name='keystoneIdUserGuid'>
        /// Sent in the query string.
        /// </param>
        /// <param name='rBMfaSecurityQuestion'>
        /// Sent as the JSON body.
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
        Task<HttpOperationResponse<GeneralResponse>> VerifyRBMFASecurityQuestionWithHttpMessagesAsync(System.Guid keystoneIdUserGuid, RBMFASecurityQuestionsAnswer rBMfaSecurityQuestion, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// PennDOTVerify
        /// </summary>
        /// <remarks>
        /// POST api/Keystonelogin/PennDOTVerify
        /// </remarks>
        /// <param name='keystoneIdUserGuid'>
        /// Sent in the query string.
        /// </param>
        /// <param name='firstName'>
        /// Sent in the query string.
        /// </param>
        /// <param name='lastName'>
        /// Sent in the query string.
        /// </param>
        /// <param name='dateOfBirth'>
        /// Sent in the query string.
        /// </param>
        /// <param name='driversLicenseNumber'>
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
        Task<HttpOperationResponse<GeneralResponse>> PennDOTVerifyWithHttpMessagesAsync(System.Guid keystoneIdUserGuid, string firstName, string lastName, System.DateTime dateOfBirth, string driversLicenseNumber, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// RetrieveExperianQuestions
        /// </summary>
        /// <remarks>
        /// POST api/Keystonelogin/RetrieveExperianQuestions
        /// </remarks>
        /// <param name='firstName'>
        /// Sent in the query string.
        /// </param>
        /// <param name='lastName'>
        /// Sent in the query string.
        /// </param>
        /// <param name='ssn'>
        /// Sent in the query string.
        /// </param>
        /// <param name='addressLine1'>
        /// Sent in the query string.
        /// </param>
        /// <param name='addressLine2'>
        /// Sent in the query string.
        /// </param>
        /// <param name='city'>
        /// Sent in the query string.
        /// </param>
        /// <param name='state'>
        /// Sent in the query string.
        /// </param>
        /// <param name='zipCode'>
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
        Task<HttpOperationResponse<ExperianQuestionAnswer>> RetrieveExperianQuestionsWithHttpMessagesAsync(string firstName, string lastName, string ssn, string addressLine1, string addressLine2, string city, string state, string zipCode, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// AnswerExperianQuestions
        /// </summary>
        /// <remarks>
        /// POST api/Keystonelogin/AnswerExperianQuestions
        /// </remarks>
        /// <param name='keystoneLoginGuid'>
        /// Sent in the query string.
        /// </param>
        /// <param name='sessionId'>
        /// Sent in the query string.
        /// </param>
        /// <param name='answers'>
        /// Sent as the JSON body.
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
        Task<HttpOperationResponse<GeneralResponse>> AnswerExperianQuestionsWithHttpMessagesAsync(System.Guid keystoneLoginGuid, string sessionId, IList<int?> answers, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// GenerateOTP
        /// </summary>
        /// <remarks>
        /// POST api/Keystonelogin/GenerateOTP
        /// </remarks>
        /// <param name='keystoneLoginGuid'>
        /// Sent in the query string.
        /// </param>
        /// <param name='newEmailAddress'>
        /// Sent in the query string.
        /// </param>
        /// <param name='newMobilePhoneNumber'>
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
        Task<HttpOperationResponse<GeneralResponse>> GenerateOTPWithHttpMessagesAsync(System.Guid keystoneLoginGuid, string newEmailAddress, string newMobilePhoneNumber, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// VerifyOTP
        /// </summary>
        /// <remarks>
        /// POST api/Keystonelogin/VerifyOTP
        /// </remarks>
        /// <param name='keystoneLoginGuid'>
        /// Sent in the query string.
        /// </param>
        /// <param name='otp'>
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
        Task<HttpOperationResponse<GeneralResponse>> VerifyOTPWithHttpMessagesAsync(System.Guid keystoneLoginGuid, string otp, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Register
        /// </summary>
        /// <remarks>
        /// POST api/Keystonelogin/Register
        /// </remarks>
        /// <param name='data'>
        /// Sent as the JSON body.
        /// </param>
        /// <param name='validate'>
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
        Task<HttpOperationResponse<GeneralResponse>> RegisterWithHttpMessagesAsync(AddUserData data, bool? validate, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// UpdateUser
        /// </summary>
        /// <remarks>
        /// POST api/Keystonelogin/UpdateUser
        /// </remarks>
        /// <param name='data'>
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
        Task<HttpOperationResponse<GeneralResponse>> UpdateUserWithHttpMessagesAsync(UpdateUserData data, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// EmailInUse
        /// </summary>
        /// <remarks>
        /// GET api/Keystonelogin/EmailInUse
        /// </remarks>
        /// <param name='emailAddress'>
        /// Sent in the query string.
        /// </param>
        /// <param name='currentEmailAddress'>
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
        Task<HttpOperationResponse<GeneralResponse>> EmailInUseWithHttpMessagesAsync(string emailAddress, string currentEmailAddress, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// UserNameInUse
        /// </summary>
        /// <remarks>
        /// GET api/Keystonelogin/UserNameInUse
        /// </remarks>
        /// <param name='userName'>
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
        Task<HttpOperationResponse<GeneralResponse>> UserNameInUseWithHttpMessagesAsync(string userName, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// ChangePassword
        /// </summary>
        /// <remarks>
        /// POST api/Keystonelogin/ChangePassword
        /// </remarks>
        /// <param name='keystoneIdUserGuid'>
        /// Sent in the query string.
        /// </param>
        /// <param name='oldPassword'>
        /// Sent in the query string.
        /// </param>
        /// <param name='newPassword'>
        /// Sent in the query string.
        /// </param>
        /// <param name='newPasswordConfirmed'>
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
        Task<HttpOperationResponse<GeneralResponse>> ChangePasswordWithHttpMessagesAsync(System.Guid keystoneIdUserGuid, string oldPassword, string newPassword, string newPasswordConfirmed, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// ResetPassword
        /// </summary>
        /// <remarks>
        /// POST api/Keystonelogin/ResetPassword
        /// </remarks>
        /// <param name='keystoneIdUserGuid'>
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
        Task<HttpOperationResponse<GeneralResponse>> ResetPasswordWithHttpMessagesAsync(System.Guid keystoneIdUserGuid, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// ForgotUserName
        /// </summary>
        /// <remarks>
        /// POST api/Keystonelogin/ForgotUserName
        /// </remarks>
        /// <param name='email'>
        /// Sent in the query string.
        /// </param>
        /// <param name='domain'>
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
        Task<HttpOperationResponse<GeneralResponse>> ForgotUserNameWithHttpMessagesAsync(string email, string domain, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// UnlockUser
        /// </summary>
        /// <remarks>
        /// POST api/Keystonelogin/UnlockUser
        /// </remarks>
        /// <param name='keystoneIdUserGuid'>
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
        Task<HttpOperationResponse<GeneralResponse>> UnlockUserWithHttpMessagesAsync(System.Guid keystoneIdUserGuid, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// GetUserProfile
        /// </summary>
        /// <remarks>
        /// GET api/Keystonelogin/GetUserProfile
        /// </remarks>
        /// <param name='keystoneIdUserGuid'>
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
        Task<HttpOperationResponse<UserProfile>> GetUserProfileWithHttpMessagesAsync(System.Guid keystoneIdUserGuid, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Passwordstrength
        /// </summary>
        /// <remarks>
        /// POST api/Keystonelogin/Passwordstrength
        /// </remarks>
        /// <param name='serviceRequestPasswordCheck'>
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
        Task<HttpOperationResponse<PasswordCheckResponse>> PasswordstrengthWithHttpMessagesAsync(ServiceRequestPasswordCheck serviceRequestPasswordCheck, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));
    }
}
