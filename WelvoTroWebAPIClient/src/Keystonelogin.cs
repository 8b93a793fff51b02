namespace WelvoTro.WebAPI.Client
{
    using Microsoft.Rest;
    using Models;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Keystonelogin operations. Operations named Get..., Check... or ...InUse are GET requests;
    /// the others are POST. A model parameter is the JSON body; every simple parameter goes in the
    /// query string.
    /// </summary>
    public partial class Keystonelogin : IServiceOperations<ClientClient>, IKeystonelogin
    {
        /// <summary>
        /// Initializes a new instance of the Keystonelogin class.
        /// </summary>
        /// <param name='client'>
        /// Reference to the service client.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown when a required parameter is null
        /// </exception>
        public Keystonelogin(ClientClient client)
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
        /// <exception cref="HttpOperationException">
        /// Thrown when the operation returned an invalid status code
        /// </exception>
        /// <exception cref="SerializationException">
        /// Thrown when unable to deserialize the response
        /// </exception>
        /// <exception cref="ValidationException">
        /// Thrown when a required parameter is null
        /// </exception>
        public async Task<HttpOperationResponse<UserSessionProfileInfo>> LoginOTPWithHttpMessagesAsync(LoginUser user, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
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
            return await Client.SendOperationAsync<UserSessionProfileInfo>("LoginOTP", HttpMethod.Post, "api/Keystonelogin/LoginOTP", _queryParameters, user, _tracingParameters, customHeaders, cancellationToken).ConfigureAwait(false);
        }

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
        /// <exception cref="HttpOperationException">
        /// Thrown when the operation returned an invalid status code
        /// </exception>
        /// <exception cref="SerializationException">
        /// Thrown when unable to deserialize the response
        /// </exception>
        /// <exception cref="ValidationException">
        /// Thrown when a required parameter is null
        /// </exception>
        public async Task<HttpOperationResponse<UserSessionProfileInfo>> LoginWithHttpMessagesAsync(LoginUser user, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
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
            return await Client.SendOperationAsync<UserSessionProfileInfo>("Login", HttpMethod.Post, "api/Keystonelogin/Login", _queryParameters, user, _tracingParameters, customHeaders, cancellationToken).ConfigureAwait(false);
        }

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
        /// <exception cref="HttpOperationException">
        /// Thrown when the operation returned an invalid status code
        /// </exception>
        /// <exception cref="SerializationException">
        /// Thrown when unable to deserialize the response
        /// </exception>
        public async Task<HttpOperationResponse<bool?>> LogOutWithHttpMessagesAsync(int sessionID, string userName, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var _tracingParameters = new Dictionary<string, object>
            {
                { "sessionID", sessionID },
                { "userName", userName },
                { "appCode", appCode },
            };
            var _queryParameters = new List<string>();
            Client.AddQueryParameter(_queryParameters, "sessionID", sessionID);
            Client.AddQueryParameter(_queryParameters, "userName", userName);
            Client.AddQueryParameter(_queryParameters, "appCode", appCode);
            return await Client.SendOperationAsync<bool?>("LogOut", HttpMethod.Post, "api/Keystonelogin/LogOut", _queryParameters, null, _tracingParameters, customHeaders, cancellationToken).ConfigureAwait(false);
        }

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
        /// <exception cref="HttpOperationException">
        /// Thrown when the operation returned an invalid status code
        /// </exception>
        /// <exception cref="SerializationException">
        /// Thrown when unable to deserialize the response
        /// </exception>
        public async Task<HttpOperationResponse<GeneralResponse>> CheckSessionWithHttpMessagesAsync(int sessionID, System.Guid keystoneIdUserGuid, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var _tracingParameters = new Dictionary<string, object>
            {
                { "sessionID", sessionID },
                { "keystoneIdUserGuid", keystoneIdUserGuid },
                { "appCode", appCode },
            };
            var _queryParameters = new List<string>();
            Client.AddQueryParameter(_queryParameters, "sessionID", sessionID);
            Client.AddQueryParameter(_queryParameters, "keystoneIdUserGuid", keystoneIdUserGuid);
            Client.AddQueryParameter(_queryParameters, "appCode", appCode);
            return await Client.SendOperationAsync<GeneralResponse>("CheckSession", HttpMethod.Get, "api/Keystonelogin/CheckSession", _queryParameters, null, _tracingParameters, customHeaders, cancellationToken).ConfigureAwait(false);
        }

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
        /// <exception cref="HttpOperationException">
        /// Thrown when the operation returned an invalid status code
        /// </exception>
        /// <exception cref="SerializationException">
        /// Thrown when unable to deserialize the response
        /// </exception>
        public async Task<HttpOperationResponse<UserSessionInfo>> GetSessionInfoWithHttpMessagesAsync(int sessionID, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var _tracingParameters = new Dictionary<string, object>
            {
                { "sessionID", sessionID },
                { "appCode", appCode },
            };
            var _queryParameters = new List<string>();
            Client.AddQueryParameter(_queryParameters, "sessionID", sessionID);
            Client.AddQueryParameter(_queryParameters, "appCode", appCode);
            return await Client.SendOperationAsync<UserSessionInfo>("GetSessionInfo", HttpMethod.Get, "api/Keystonelogin/GetSessionInfo", _queryParameters, null, _tracingParameters, customHeaders, cancellationToken).ConfigureAwait(false);
        }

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
        /// <exception cref="HttpOperationException">
        /// Thrown when the operation returned an invalid status code
        /// </exception>
        /// <exception cref="SerializationException">
        /// Thrown when unable to deserialize the response
        /// </exception>
        public async Task<HttpOperationResponse<GeneralResponse>> ResetFailedAttemptsWithHttpMessagesAsync(System.Guid keystoneIdUserGuid, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var _tracingParameters = new Dictionary<string, object>
            {
                { "keystoneIdUserGuid", keystoneIdUserGuid },
                { "appCode", appCode },
            };
            var _queryParameters = new List<string>();
            Client.AddQueryParameter(_queryParameters, "keystoneIdUserGuid", keystoneIdUserGuid);
            Client.AddQueryParameter(_queryParameters, "appCode", appCode);
            return await Client.SendOperationAsync<GeneralResponse>("ResetFailedAttempts", HttpMethod.Post, "api/Keystonelogin/ResetFailedAttempts", _queryParameters, null, _tracingParameters, customHeaders, cancellationToken).ConfigureAwait(false);
        }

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
        /// <exception cref="HttpOperationException">
        /// Thrown when the operation returned an invalid status code
        /// </exception>
        /// <exception cref="SerializationException">
        /// Thrown when unable to deserialize the response
        /// </exception>
        public async Task<HttpOperationResponse<RBMFASecurityQuestionsAnswer>> GetRBMFASecurityQuestionWithHttpMessagesAsync(System.Guid keystoneIdUserGuid, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var _tracingParameters = new Dictionary<string, object>
            {
                { "keystoneIdUserGuid", keystoneIdUserGuid },
                { "appCode", appCode },
            };
            var _queryParameters = new List<string>();
            Client.AddQueryParameter(_queryParameters, "keystoneIdUserGuid", keystoneIdUserGuid);
            Client.AddQueryParameter(_queryParameters, "appCode", appCode);
            return await Client.SendOperationAsync<RBMFASecurityQuestionsAnswer>("GetRBMFASecurityQuestion", HttpMethod.Get, "api/Keystonelogin/GetRBMFASecurityQuestion", _queryParameters, null, _tracingParameters, customHeaders, cancellationToken).ConfigureAwait(false);
        }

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
        /// <exception cref="HttpOperationException">
        /// Thrown when the operation returned an invalid status code
        /// </exception>
        /// <exception cref="SerializationException">
        /// Thrown when unable to deserialize the response
        /// </exception>
        /// <exception cref="ValidationException">
        /// Thrown when a required parameter is null
        /// </exception>
        public async Task<HttpOperationResponse<GeneralResponse>> VerifyRBMFASecurityQuestionWithHttpMessagesAsync(System.Guid keystoneIdUserGuid, RBMFASecurityQuestionsAnswer rBMfaSecurityQuestion, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (rBMfaSecurityQuestion == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "rBMfaSecurityQuestion");
            }
            var _tracingParameters = new Dictionary<string, object>
            {
                { "keystoneIdUserGuid", keystoneIdUserGuid },
                { "rBMfaSecurityQuestion", rBMfaSecurityQuestion },
                { "appCode", appCode },
            };
            var _queryParameters = new List<string>();
            Client.AddQueryParameter(_queryParameters, "keystoneIdUserGuid", keystoneIdUserGuid);
            Client.AddQueryParameter(_queryParameters, "appCode", appCode);
            return await Client.SendOperationAsync<GeneralResponse>("VerifyRBMFASecurityQuestion", HttpMethod.Post, "api/Keystonelogin/VerifyRBMFASecurityQuestion", _queryParameters, rBMfaSecurityQuestion, _tracingParameters, customHeaders, cancellationToken).ConfigureAwait(false);
        }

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
        /// <exception cref="HttpOperationException">
        /// Thrown when the operation returned an invalid status code
        /// </exception>
        /// <exception cref="SerializationException">
        /// Thrown when unable to deserialize the response
        /// </exception>
        public async Task<HttpOperationResponse<GeneralResponse>> PennDOTVerifyWithHttpMessagesAsync(System.Guid keystoneIdUserGuid, string firstName, string lastName, System.DateTime dateOfBirth, string driversLicenseNumber, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var _tracingParameters = new Dictionary<string, object>
            {
                { "keystoneIdUserGuid", keystoneIdUserGuid },
                { "firstName", firstName },
                { "lastName", lastName },
                { "dateOfBirth", dateOfBirth },
                { "driversLicenseNumber", driversLicenseNumber },
                { "appCode", appCode },
            };
            var _queryParameters = new List<string>();
            Client.AddQueryParameter(_queryParameters, "keystoneIdUserGuid", keystoneIdUserGuid);
            Client.AddQueryParameter(_queryParameters, "firstName", firstName);
            Client.AddQueryParameter(_queryParameters, "lastName", lastName);
            Client.AddQueryParameter(_queryParameters, "dateOfBirth", dateOfBirth);
            Client.AddQueryParameter(_queryParameters, "driversLicenseNumber", driversLicenseNumber);
            Client.AddQueryParameter(_queryParameters, "appCode", appCode);
            return await Client.SendOperationAsync<GeneralResponse>("PennDOTVerify", HttpMethod.Post, "api/Keystonelogin/PennDOTVerify", _queryParameters, null, _tracingParameters, customHeaders, cancellationToken).ConfigureAwait(false);
        }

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
        /// <exception cref="HttpOperationException">
        /// Thrown when the operation returned an invalid status code
        /// </exception>
        /// <exception cref="SerializationException">
        /// Thrown when unable to deserialize the response
        /// </exception>
        public async Task<HttpOperationResponse<ExperianQuestionAnswer>> RetrieveExperianQuestionsWithHttpMessagesAsync(string firstName, string lastName, string ssn, string addressLine1, string addressLine2, string city, string state, string zipCode, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var _tracingParameters = new Dictionary<string, object>
            {
                { "firstName", firstName },
                { "lastName", lastName },
                { "ssn", ssn },
                { "addressLine1", addressLine1 },
                { "addressLine2", addressLine2 },
                { "city", city },
                { "state", state },
                { "zipCode", zipCode },
                { "appCode", appCode },
            };
            var _queryParameters = new List<string>();
            Client.AddQueryParameter(_queryParameters, "firstName", firstName);
            Client.AddQueryParameter(_queryParameters, "lastName", lastName);
            Client.AddQueryParameter(_queryParameters, "ssn", ssn);
            Client.AddQueryParameter(_queryParameters, "addressLine1", addressLine1);
            Client.AddQueryParameter(_queryParameters, "addressLine2", addressLine2);
            Client.AddQueryParameter(_queryParameters, "city", city);
            Client.AddQueryParameter(_queryParameters, "state", state);
            Client.AddQueryParameter(_queryParameters, "zipCode", zipCode);
            Client.AddQueryParameter(_queryParameters, "appCode", appCode);
            return await Client.SendOperationAsync<ExperianQuestionAnswer>("RetrieveExperianQuestions", HttpMethod.Post, "api/Keystonelogin/RetrieveExperianQuestions", _queryParameters, null, _tracingParameters, customHeaders, cancellationToken).ConfigureAwait(false);
        }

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
        /// <exception cref="HttpOperationException">
        /// Thrown when the operation returned an invalid status code
        /// </exception>
        /// <exception cref="SerializationException">
        /// Thrown when unable to deserialize the response
        /// </exception>
        /// <exception cref="ValidationException">
        /// Thrown when a required parameter is null
        /// </exception>
        public async Task<HttpOperationResponse<GeneralResponse>> AnswerExperianQuestionsWithHttpMessagesAsync(System.Guid keystoneLoginGuid, string sessionId, IList<int?> answers, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (answers == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "answers");
            }
            var _tracingParameters = new Dictionary<string, object>
            {
                { "keystoneLoginGuid", keystoneLoginGuid },
                { "sessionId", sessionId },
                { "answers", answers },
                { "appCode", appCode },
            };
            var _queryParameters = new List<string>();
            Client.AddQueryParameter(_queryParameters, "keystoneLoginGuid", keystoneLoginGuid);
            Client.AddQueryParameter(_queryParameters, "sessionId", sessionId);
            Client.AddQueryParameter(_queryParameters, "appCode", appCode);
            return await Client.SendOperationAsync<GeneralResponse>("AnswerExperianQuestions", HttpMethod.Post, "api/Keystonelogin/AnswerExperianQuestions", _queryParameters, answers, _tracingParameters, customHeaders, cancellationToken).ConfigureAwait(false);
        }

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
        /// <exception cref="HttpOperationException">
        /// Thrown when the operation returned an invalid status code
        /// </exception>
        /// <exception cref="SerializationException">
        /// Thrown when unable to deserialize the response
        /// </exception>
        public async Task<HttpOperationResponse<GeneralResponse>> GenerateOTPWithHttpMessagesAsync(System.Guid keystoneLoginGuid, string newEmailAddress, string newMobilePhoneNumber, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var _tracingParameters = new Dictionary<string, object>
            {
                { "keystoneLoginGuid", keystoneLoginGuid },
                { "newEmailAddress", newEmailAddress },
                { "newMobilePhoneNumber", newMobilePhoneNumber },
                { "appCode", appCode },
            };
            var _queryParameters = new List<string>();
            Client.AddQueryParameter(_queryParameters, "keystoneLoginGuid", keystoneLoginGuid);
            Client.AddQueryParameter(_queryParameters, "newEmailAddress", newEmailAddress);
            Client.AddQueryParameter(_queryParameters, "newMobilePhoneNumber", newMobilePhoneNumber);
            Client.AddQueryParameter(_queryParameters, "appCode", appCode);
            return await Client.SendOperationAsync<GeneralResponse>("GenerateOTP", HttpMethod.Post, "api/Keystonelogin/GenerateOTP", _queryParameters, null, _tracingParameters, customHeaders, cancellationToken).ConfigureAwait(false);
        }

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
        /// <exception cref="HttpOperationException">
        /// Thrown when the operation returned an invalid status code
        /// </exception>
        /// <exception cref="SerializationException">
        /// Thrown when unable to deserialize the response
        /// </exception>
        public async Task<HttpOperationResponse<GeneralResponse>> VerifyOTPWithHttpMessagesAsync(System.Guid keystoneLoginGuid, string otp, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var _tracingParameters = new Dictionary<string, object>
            {
                { "keystoneLoginGuid", keystoneLoginGuid },
                { "otp", otp },
                { "appCode", appCode },
            };
            var _queryParameters = new List<string>();
            Client.AddQueryParameter(_queryParameters, "keystoneLoginGuid", keystoneLoginGuid);
            Client.AddQueryParameter(_queryParameters, "otp", otp);
            Client.AddQueryParameter(_queryParameters, "appCode", appCode);
            return await Client.SendOperationAsync<GeneralResponse>("VerifyOTP", HttpMethod.Post, "api/Keystonelogin/VerifyOTP", _queryParameters, null, _tracingParameters, customHeaders, cancellationToken).ConfigureAwait(false);
        }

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
        /// <exception cref="HttpOperationException">
        /// Thrown when the operation returned an invalid status code
        /// </exception>
        /// <exception cref="SerializationException">
        /// Thrown when unable to deserialize the response
        /// </exception>
        /// <exception cref="ValidationException">
        /// Thrown when a required parameter is null
        /// </exception>
        public async Task<HttpOperationResponse<GeneralResponse>> RegisterWithHttpMessagesAsync(AddUserData data, bool? validate, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (data == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "data");
            }
            var _tracingParameters = new Dictionary<string, object>
            {
                { "data", data },
                { "validate", validate },
            };
            var _queryParameters = new List<string>();
            Client.AddQueryParameter(_queryParameters, "validate", validate);
            return await Client.SendOperationAsync<GeneralResponse>("Register", HttpMethod.Post, "api/Keystonelogin/Register", _queryParameters, data, _tracingParameters, customHeaders, cancellationToken).ConfigureAwait(false);
        }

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
        /// <exception cref="HttpOperationException">
        /// Thrown when the operation returned an invalid status code
        /// </exception>
        /// <exception cref="SerializationException">
        /// Thrown when unable to deserialize the response
        /// </exception>
        /// <exception cref="ValidationException">
        /// Thrown when a required parameter is null
        /// </exception>
        public async Task<HttpOperationResponse<GeneralResponse>> UpdateUserWithHttpMessagesAsync(UpdateUserData data, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (data == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "data");
            }
            var _tracingParameters = new Dictionary<string, object>
            {
                { "data", data },
            };
            var _queryParameters = new List<string>();
            return await Client.SendOperationAsync<GeneralResponse>("UpdateUser", HttpMethod.Post, "api/Keystonelogin/UpdateUser", _queryParameters, data, _tracingParameters, customHeaders, cancellationToken).ConfigureAwait(false);
        }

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
        /// <exception cref="HttpOperationException">
        /// Thrown when the operation returned an invalid status code
        /// </exception>
        /// <exception cref="SerializationException">
        /// Thrown when unable to deserialize the response
        /// </exception>
        public async Task<HttpOperationResponse<GeneralResponse>> EmailInUseWithHttpMessagesAsync(string emailAddress, string currentEmailAddress, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var _tracingParameters = new Dictionary<string, object>
            {
                { "emailAddress", emailAddress },
                { "currentEmailAddress", currentEmailAddress },
                { "appCode", appCode },
            };
            var _queryParameters = new List<string>();
            Client.AddQueryParameter(_queryParameters, "emailAddress", emailAddress);
            Client.AddQueryParameter(_queryParameters, "currentEmailAddress", currentEmailAddress);
            Client.AddQueryParameter(_queryParameters, "appCode", appCode);
            return await Client.SendOperationAsync<GeneralResponse>("EmailInUse", HttpMethod.Get, "api/Keystonelogin/EmailInUse", _queryParameters, null, _tracingParameters, customHeaders, cancellationToken).ConfigureAwait(false);
        }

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
        /// <exception cref="HttpOperationException">
        /// Thrown when the operation returned an invalid status code
        /// </exception>
        /// <exception cref="SerializationException">
        /// Thrown when unable to deserialize the response
        /// </exception>
        public async Task<HttpOperationResponse<GeneralResponse>> UserNameInUseWithHttpMessagesAsync(string userName, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var _tracingParameters = new Dictionary<string, object>
            {
                { "userName", userName },
                { "appCode", appCode },
            };
            var _queryParameters = new List<string>();
            Client.AddQueryParameter(_queryParameters, "userName", userName);
            Client.AddQueryParameter(_queryParameters, "appCode", appCode);
            return await Client.SendOperationAsync<GeneralResponse>("UserNameInUse", HttpMethod.Get, "api/Keystonelogin/UserNameInUse", _queryParameters, null, _tracingParameters, customHeaders, cancellationToken).ConfigureAwait(false);
        }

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
        /// <exception cref="HttpOperationException">
        /// Thrown when the operation returned an invalid status code
        /// </exception>
        /// <exception cref="SerializationException">
        /// Thrown when unable to deserialize the response
        /// </exception>
        public async Task<HttpOperationResponse<GeneralResponse>> ChangePasswordWithHttpMessagesAsync(System.Guid keystoneIdUserGuid, string oldPassword, string newPassword, string newPasswordConfirmed, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var _tracingParameters = new Dictionary<string, object>
            {
                { "keystoneIdUserGuid", keystoneIdUserGuid },
                { "oldPassword", oldPassword },
                { "newPassword", newPassword },
                { "newPasswordConfirmed", newPasswordConfirmed },
                { "appCode", appCode },
            };
            var _queryParameters = new List<string>();
            Client.AddQueryParameter(_queryParameters, "keystoneIdUserGuid", keystoneIdUserGuid);
            Client.AddQueryParameter(_queryParameters, "oldPassword", oldPassword);
            Client.AddQueryParameter(_queryParameters, "newPassword", newPassword);
            Client.AddQueryParameter(_queryParameters, "newPasswordConfirmed", newPasswordConfirmed);
            Client.AddQueryParameter(_queryParameters, "appCode", appCode);
            return await Client.SendOperationAsync<GeneralResponse>("ChangePassword", HttpMethod.Post, "api/Keystonelogin/ChangePassword", _queryParameters, null, _tracingParameters, customHeaders, cancellationToken).ConfigureAwait(false);
        }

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
        /// <exception cref="HttpOperationException">
        /// Thrown when the operation returned an invalid status code
        /// </exception>
        /// <exception cref="SerializationException">
        /// Thrown when unable to deserialize the response
        /// </exception>
        public async Task<HttpOperationResponse<GeneralResponse>> ResetPasswordWithHttpMessagesAsync(System.Guid keystoneIdUserGuid, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var _tracingParameters = new Dictionary<string, object>
            {
                { "keystoneIdUserGuid", keystoneIdUserGuid },
                { "appCode", appCode },
            };
            var _queryParameters = new List<string>();
            Client.AddQueryParameter(_queryParameters, "keystoneIdUserGuid", keystoneIdUserGuid);
            Client.AddQueryParameter(_queryParameters, "appCode", appCode);
            return await Client.SendOperationAsync<GeneralResponse>("ResetPassword", HttpMethod.Post, "api/Keystonelogin/ResetPassword", _queryParameters, null, _tracingParameters, customHeaders, cancellationToken).ConfigureAwait(false);
        }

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
        /// <exception cref="HttpOperationException">
        /// Thrown when the operation returned an invalid status code
        /// </exception>
        /// <exception cref="SerializationException">
        /// Thrown when unable to deserialize the response
        /// </exception>
        public async Task<HttpOperationResponse<GeneralResponse>> ForgotUserNameWithHttpMessagesAsync(string email, string domain, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var _tracingParameters = new Dictionary<string, object>
            {
                { "email", email },
                { "domain", domain },
                { "appCode", appCode },
            };
            var _queryParameters = new List<string>();
            Client.AddQueryParameter(_queryParameters, "email", email);
            Client.AddQueryParameter(_queryParameters, "domain", domain);
            Client.AddQueryParameter(_queryParameters, "appCode", appCode);
            return await Client.SendOperationAsync<GeneralResponse>("ForgotUserName", HttpMethod.Post, "api/Keystonelogin/ForgotUserName", _queryParameters, null, _tracingParameters, customHeaders, cancellationToken).ConfigureAwait(false);
        }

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
        /// <exception cref="HttpOperationException">
        /// Thrown when the operation returned an invalid status code
        /// </exception>
        /// <exception cref="SerializationException">
        /// Thrown when unable to deserialize the response
        /// </exception>
        public async Task<HttpOperationResponse<GeneralResponse>> UnlockUserWithHttpMessagesAsync(System.Guid keystoneIdUserGuid, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var _tracingParameters = new Dictionary<string, object>
            {
                { "keystoneIdUserGuid", keystoneIdUserGuid },
                { "appCode", appCode },
            };
            var _queryParameters = new List<string>();
            Client.AddQueryParameter(_queryParameters, "keystoneIdUserGuid", keystoneIdUserGuid);
            Client.AddQueryParameter(_queryParameters, "appCode", appCode);
            return await Client.SendOperationAsync<GeneralResponse>("UnlockUser", HttpMethod.Post, "api/Keystonelogin/UnlockUser", _queryParameters, null, _tracingParameters, customHeaders, cancellationToken).ConfigureAwait(false);
        }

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
        /// <exception cref="HttpOperationException">
        /// Thrown when the operation returned an invalid status code
        /// </exception>
        /// <exception cref="SerializationException">
        /// Thrown when unable to deserialize the response
        /// </exception>
        public async Task<HttpOperationResponse<UserProfile>> GetUserProfileWithHttpMessagesAsync(System.Guid keystoneIdUserGuid, System.Guid appCode, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var _tracingParameters = new Dictionary<string, object>
            {
                { "keystoneIdUserGuid", keystoneIdUserGuid },
                { "appCode", appCode },
            };
            var _queryParameters = new List<string>();
            Client.AddQueryParameter(_queryParameters, "keystoneIdUserGuid", keystoneIdUserGuid);
            Client.AddQueryParameter(_queryParameters, "appCode", appCode);
            return await Client.SendOperationAsync<UserProfile>("GetUserProfile", HttpMethod.Get, "api/Keystonelogin/GetUserProfile", _queryParameters, null, _tracingParameters, customHeaders, cancellationToken).ConfigureAwait(false);
        }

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
        /// <exception cref="HttpOperationException">
        /// Thrown when the operation returned an invalid status code
        /// </exception>
        /// <exception cref="SerializationException">
        /// Thrown when unable to deserialize the response
        /// </exception>
        /// <exception cref="ValidationException">
        /// Thrown when a required parameter is null
        /// </exception>
        public async Task<HttpOperationResponse<PasswordCheckResponse>> PasswordstrengthWithHttpMessagesAsync(ServiceRequestPasswordCheck serviceRequestPasswordCheck, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (serviceRequestPasswordCheck == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "serviceRequestPasswordCheck");
            }
            var _tracingParameters = new Dictionary<string, object>
            {
                { "serviceRequestPasswordCheck", serviceRequestPasswordCheck },
            };
            var _queryParameters = new List<string>();
            return await Client.SendOperationAsync<PasswordCheckResponse>("Passwordstrength", HttpMethod.Post, "api/Keystonelogin/Passwordstrength", _queryParameters, serviceRequestPasswordCheck, _tracingParameters, customHeaders, cancellationToken).ConfigureAwait(false);
        }
    }
}
