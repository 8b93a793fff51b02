namespace WelvoTro.WebAPI.Client
{
    using Microsoft.Rest;
    using Models;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Each operation comes as a pair. The async method does the call, and the sync method runs
    /// that same async method on the thread pool and blocks until it finishes, so both forms send
    /// the same request and return the same body.
    /// </summary>
    public static class KeystoneloginExtensions
    {
            /// <summary>
            /// Login with Two Factor
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='user'></param>
            public static UserSessionProfileInfo LoginOTP(this IKeystonelogin operations, LoginUser user)
            {
                // StartNew with TaskScheduler.Default runs the async call on the thread pool, so
                // its continuations never need the caller's synchronization context; blocking a UI
                // or request thread here therefore cannot deadlock on it.
                return Task.Factory.StartNew(s => ((IKeystonelogin)s).LoginOTPAsync(user), operations, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default).Unwrap().GetAwaiter().GetResult();
            }

            /// <summary>
            /// Login with Two Factor
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='user'></param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<UserSessionProfileInfo> LoginOTPAsync(this IKeystonelogin operations, LoginUser user, CancellationToken cancellationToken = default(CancellationToken))
            {
                // The response wrapper is disposed when the using block ends, which releases the
                // HTTP request and response messages; Body is already deserialized by then, so
                // returning it from inside the block is fine.
                using (var _result = await operations.LoginOTPWithHttpMessagesAsync(user, null, cancellationToken).ConfigureAwait(false))
                {
                    // Only the deserialized body is returned; the status code and response headers
                    // are dropped here, so callers who need them must call
                    // LoginOTPWithHttpMessagesAsync directly.
                    return _result.Body;
                }
            }

            /// <summary>
            /// Login
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='user'></param>
            public static UserSessionProfileInfo Login(this IKeystonelogin operations, LoginUser user)
            {
                // Same blocking pattern as LoginOTP: it runs on the thread pool, gives up the
                // caller's context, cannot be cancelled, and rethrows the inner exception
                // unwrapped.
                return Task.Factory.StartNew(s => ((IKeystonelogin)s).LoginAsync(user), operations, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default).Unwrap().GetAwaiter().GetResult();
            }

            /// <summary>
            /// Login
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='user'></param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<UserSessionProfileInfo> LoginAsync(this IKeystonelogin operations, LoginUser user, CancellationToken cancellationToken = default(CancellationToken))
            {
                // The response is disposed on leaving the block, and only its deserialized body is
                // kept.
                using (var _result = await operations.LoginWithHttpMessagesAsync(user, null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// LogOut
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='sessionID'></param>
            /// <param name='userName'></param>
            /// <param name='appCode'></param>
            public static bool? LogOut(this IKeystonelogin operations, int sessionID, string userName, System.Guid appCode)
            {
                // The return type is bool?, so a blocking caller must handle null as well as true
                // and false, for example when no boolean was deserialized into the body.
                return Task.Factory.StartNew(s => ((IKeystonelogin)s).LogOutAsync(sessionID, userName, appCode), operations, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default).Unwrap().GetAwaiter().GetResult();
            }

            /// <summary>
            /// LogOut
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='sessionID'></param>
            /// <param name='userName'></param>
            /// <param name='appCode'></param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<bool?> LogOutAsync(this IKeystonelogin operations, int sessionID, string userName, System.Guid appCode, CancellationToken cancellationToken = default(CancellationToken))
            {
                // The nullable result is passed through unchanged; this wrapper never turns a null
                // body into false.
                using (var _result = await operations.LogOutWithHttpMessagesAsync(sessionID, userName, appCode, null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// CheckSession
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='sessionID'></param>
            /// <param name='keystoneIdUserGuid'></param>
            /// <param name='appCode'></param>
            public static GeneralResponse CheckSession(this IKeystonelogin operations, int sessionID, System.Guid keystoneIdUserGuid, System.Guid appCode)
            {
                // Blocks until the session check finishes; the result is the service's
                // GeneralResponse body, and any HTTP failure surfaces as an exception, not as a
                // response value.
                return Task.Factory.StartNew(s => ((IKeystonelogin)s).CheckSessionAsync(sessionID, keystoneIdUserGuid, appCode), operations, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default).Unwrap().GetAwaiter().GetResult();
            }

            /// <summary>
            /// CheckSession
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='sessionID'></param>
            /// <param name='keystoneIdUserGuid'></param>
            /// <param name='appCode'></param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<GeneralResponse> CheckSessionAsync(this IKeystonelogin operations, int sessionID, System.Guid keystoneIdUserGuid, System.Guid appCode, CancellationToken cancellationToken = default(CancellationToken))
            {
                // keystoneIdUserGuid and appCode are Guid values, so Guid.Empty is sent as it is
                // when a caller leaves either one unset; this wrapper adds no check.
                using (var _result = await operations.CheckSessionWithHttpMessagesAsync(sessionID, keystoneIdUserGuid, appCode, null, cancellationToken).ConfigureAwait(false))
                {
                    // Only the body is returned, and the disposed response wrapper is not kept
                    // past this point.
                    return _result.Body;
                }
            }

            /// <summary>
            /// GetSessionInfo
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='sessionID'></param>
            /// <param name='appCode'></param>
            public static UserSessionInfo GetSessionInfo(this IKeystonelogin operations, int sessionID, System.Guid appCode)
            {
                // Same blocking pattern; it is safe to call from a thread that has a
                // synchronization context, because the work runs on the default scheduler.
                return Task.Factory.StartNew(s => ((IKeystonelogin)s).GetSessionInfoAsync(sessionID, appCode), operations, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default).Unwrap().GetAwaiter().GetResult();
            }

            /// <summary>
            /// GetSessionInfo
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='sessionID'></param>
            /// <param name='appCode'></param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<UserSessionInfo> GetSessionInfoAsync(this IKeystonelogin operations, int sessionID, System.Guid appCode, CancellationToken cancellationToken = default(CancellationToken))
            {
                // The session info body is returned after the response is disposed; it is a
                // deserialized object and does not depend on the response stream.
                using (var _result = await operations.GetSessionInfoWithHttpMessagesAsync(sessionID, appCode, null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// ResetFailedAttempts
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='keystoneIdUserGuid'></param>
            /// <param name='appCode'></param>
            public static GeneralResponse ResetFailedAttempts(this IKeystonelogin operations, System.Guid keystoneIdUserGuid, System.Guid appCode)
            {
                // Blocking form of ResetFailedAttemptsAsync; its CancellationToken is always None,
                // so it cannot be stopped part way.
                return Task.Factory.StartNew(s => ((IKeystonelogin)s).ResetFailedAttemptsAsync(keystoneIdUserGuid, appCode), operations, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default).Unwrap().GetAwaiter().GetResult();
            }

            /// <summary>
            /// ResetFailedAttempts
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='keystoneIdUserGuid'></param>
            /// <param name='appCode'></param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<GeneralResponse> ResetFailedAttemptsAsync(this IKeystonelogin operations, System.Guid keystoneIdUserGuid, System.Guid appCode, CancellationToken cancellationToken = default(CancellationToken))
            {
                // The call is passed on unchanged, with no custom headers and the caller's token.
                using (var _result = await operations.ResetFailedAttemptsWithHttpMessagesAsync(keystoneIdUserGuid, appCode, null, cancellationToken).ConfigureAwait(false))
                {
                    // The GeneralResponse body is returned as deserialized, and any status fields
                    // in it are left for the caller to read.
                    return _result.Body;
                }
            }

            /// <summary>
            /// GetRBMFASecurityQuestion
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='keystoneIdUserGuid'></param>
            /// <param name='appCode'></param>
            public static RBMFASecurityQuestionsAnswer GetRBMFASecurityQuestion(this IKeystonelogin operations, System.Guid keystoneIdUserGuid, System.Guid appCode)
            {
                // Blocking form; exceptions from the request come back unwrapped through
                // GetResult.
                return Task.Factory.StartNew(s => ((IKeystonelogin)s).GetRBMFASecurityQuestionAsync(keystoneIdUserGuid, appCode), operations, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default).Unwrap().GetAwaiter().GetResult();
            }

            /// <summary>
            /// GetRBMFASecurityQuestion
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='keystoneIdUserGuid'></param>
            /// <param name='appCode'></param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<RBMFASecurityQuestionsAnswer> GetRBMFASecurityQuestionAsync(this IKeystonelogin operations, System.Guid keystoneIdUserGuid, System.Guid appCode, CancellationToken cancellationToken = default(CancellationToken))
            {
                // The security question body is returned, and the caller is expected to fill in
                // its answer and send the same type back to VerifyRBMFASecurityQuestion.
                using (var _result = await operations.GetRBMFASecurityQuestionWithHttpMessagesAsync(keystoneIdUserGuid, appCode, null, cancellationToken).ConfigureAwait(false))
                {
                    // The response is disposed after Body is read.
                    return _result.Body;
                }
            }

            /// <summary>
            /// VerifyRBMFASecurityQuestion
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='keystoneIdUserGuid'></param>
            /// <param name='rBMfaSecurityQuestion'></param>
            /// <param name='appCode'></param>
            public static GeneralResponse VerifyRBMFASecurityQuestion(this IKeystonelogin operations, System.Guid keystoneIdUserGuid, RBMFASecurityQuestionsAnswer rBMfaSecurityQuestion, System.Guid appCode)
            {
                // rBMfaSecurityQuestion is captured by reference, so changes made to that object
                // before the pooled task serializes it would be sent.
                return Task.Factory.StartNew(s => ((IKeystonelogin)s).VerifyRBMFASecurityQuestionAsync(keystoneIdUserGuid, rBMfaSecurityQuestion, appCode), operations, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default).Unwrap().GetAwaiter().GetResult();
            }

            /// <summary>
            /// VerifyRBMFASecurityQuestion
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='keystoneIdUserGuid'></param>
            /// <param name='rBMfaSecurityQuestion'></param>
            /// <param name='appCode'></param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<GeneralResponse> VerifyRBMFASecurityQuestionAsync(this IKeystonelogin operations, System.Guid keystoneIdUserGuid, RBMFASecurityQuestionsAnswer rBMfaSecurityQuestion, System.Guid appCode, CancellationToken cancellationToken = default(CancellationToken))
            {
                // The answer object is passed through as it is; it is not copied or checked here.
                using (var _result = await operations.VerifyRBMFASecurityQuestionWithHttpMessagesAsync(keystoneIdUserGuid, rBMfaSecurityQuestion, appCode, null, cancellationToken).ConfigureAwait(false))
                {
                    // The GeneralResponse body carries the outcome of the verification.
                    return _result.Body;
                }
            }

            /// <summary>
            /// PennDOTVerify
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='keystoneIdUserGuid'></param>
            /// <param name='firstName'></param>
            /// <param name='lastName'></param>
            /// <param name='dateOfBirth'></param>
            /// <param name='driversLicenseNumber'></param>
            /// <param name='appCode'></param>
            public static GeneralResponse PennDOTVerify(this IKeystonelogin operations, System.Guid keystoneIdUserGuid, string firstName, string lastName, System.DateTime dateOfBirth, string driversLicenseNumber, System.Guid appCode)
            {
                // dateOfBirth is a DateTime value captured at the call; its Kind and time part are
                // sent however the client serializes them, with no change here.
                return Task.Factory.StartNew(s => ((IKeystonelogin)s).PennDOTVerifyAsync(keystoneIdUserGuid, firstName, lastName, dateOfBirth, driversLicenseNumber, appCode), operations, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default).Unwrap().GetAwaiter().GetResult();
            }

            /// <summary>
            /// PennDOTVerify
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='keystoneIdUserGuid'></param>
            /// <param name='firstName'></param>
            /// <param name='lastName'></param>
            /// <param name='dateOfBirth'></param>
            /// <param name='driversLicenseNumber'></param>
            /// <param name='appCode'></param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<GeneralResponse> PennDOTVerifyAsync(this IKeystonelogin operations, System.Guid keystoneIdUserGuid, string firstName, string lastName, System.DateTime dateOfBirth, string driversLicenseNumber, System.Guid appCode, CancellationToken cancellationToken = default(CancellationToken))
            {
                // All six identity values, null headers and the token go to the request method in
                // this order; reordering the arguments here would silently swap same-typed
                // strings.
                using (var _result = await operations.PennDOTVerifyWithHttpMessagesAsync(keystoneIdUserGuid, firstName, lastName, dateOfBirth, driversLicenseNumber, appCode, null, cancellationToken).ConfigureAwait(false))
                {
                    // Only the body is returned, after the response is disposed.
                    return _result.Body;
                }
            }

            /// <summary>
            /// RetrieveExperianQuestions
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='firstName'></param>
            /// <param name='lastName'></param>
            /// <param name='ssn'></param>
            /// <param name='addressLine1'></param>
            /// <param name='addressLine2'></param>
            /// <param name='city'></param>
            /// <param name='state'></param>
            /// <param name='zipCode'></param>
            /// <param name='appCode'></param>
            public static ExperianQuestionAnswer RetrieveExperianQuestions(this IKeystonelogin operations, string firstName, string lastName, string ssn, string addressLine1, string addressLine2, string city, string state, string zipCode, System.Guid appCode)
            {
                // Nine arguments, eight of them strings, are passed by position; keep this order
                // in step with RetrieveExperianQuestionsAsync, because the compiler cannot catch
                // swapped strings.
                return Task.Factory.StartNew(s => ((IKeystonelogin)s).RetrieveExperianQuestionsAsync(firstName, lastName, ssn, addressLine1, addressLine2, city, state, zipCode, appCode), operations, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default).Unwrap().GetAwaiter().GetResult();
            }

            /// <summary>
            /// RetrieveExperianQuestions
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='firstName'></param>
            /// <param name='lastName'></param>
            /// <param name='ssn'></param>
            /// <param name='addressLine1'></param>
            /// <param name='addressLine2'></param>
            /// <param name='city'></param>
            /// <param name='state'></param>
            /// <param name='zipCode'></param>
            /// <param name='appCode'></param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<ExperianQuestionAnswer> RetrieveExperianQuestionsAsync(this IKeystonelogin operations, string firstName, string lastName, string ssn, string addressLine1, string addressLine2, string city, string state, string zipCode, System.Guid appCode, CancellationToken cancellationToken = default(CancellationToken))
            {
                // The argument order here must match
                // RetrieveExperianQuestionsWithHttpMessagesAsync, because a swap between the
                // string parameters would still compile.
                using (var _result = await operations.RetrieveExperianQuestionsWithHttpMessagesAsync(firstName, lastName, ssn, addressLine1, addressLine2, city, state, zipCode, appCode, null, cancellationToken).ConfigureAwait(false))
                {
                    // The returned question set is what AnswerExperianQuestions answers against;
                    // its sessionId value is the string to pass back there.
                    return _result.Body;
                }
            }

            /// <summary>
            /// AnswerExperianQuestions
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='keystoneLoginGuid'></param>
            /// <param name='sessionId'></param>
            /// <param name='answers'>
            /// An array of the 4 answer values
            /// </param>
            /// <param name='appCode'></param>
            public static GeneralResponse AnswerExperianQuestions(this IKeystonelogin operations, System.Guid keystoneLoginGuid, string sessionId, IList<int?> answers, System.Guid appCode)
            {
                // answers is captured by reference, so changing the list before the pooled task
                // serializes it changes what is sent.
                return Task.Factory.StartNew(s => ((IKeystonelogin)s).AnswerExperianQuestionsAsync(keystoneLoginGuid, sessionId, answers, appCode), operations, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default).Unwrap().GetAwaiter().GetResult();
            }

            /// <summary>
            /// AnswerExperianQuestions
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='keystoneLoginGuid'></param>
            /// <param name='sessionId'></param>
            /// <param name='answers'>
            /// An array of the 4 answer values
            /// </param>
            /// <param name='appCode'></param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<GeneralResponse> AnswerExperianQuestionsAsync(this IKeystonelogin operations, System.Guid keystoneLoginGuid, string sessionId, IList<int?> answers, System.Guid appCode, CancellationToken cancellationToken = default(CancellationToken))
            {
                // The answers list is passed through without any length or null check, so the
                // four-value rule in the parameter comment is not enforced here.
                using (var _result = await operations.AnswerExperianQuestionsWithHttpMessagesAsync(keystoneLoginGuid, sessionId, answers, appCode, null, cancellationToken).ConfigureAwait(false))
                {
                    // The GeneralResponse body carries the outcome of the answers.
                    return _result.Body;
                }
            }

            /// <summary>
            /// GenerateOTP
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='keystoneLoginGuid'></param>
            /// <param name='newEmailAddress'></param>
            /// <param name='newMobilePhoneNumber'></param>
            /// <param name='appCode'></param>
            public static GeneralResponse GenerateOTP(this IKeystonelogin operations, System.Guid keystoneLoginGuid, string newEmailAddress, string newMobilePhoneNumber, System.Guid appCode)
            {
                // newEmailAddress and newMobilePhoneNumber are passed through as given, null
                // included; this wrapper does not choose between them.
                return Task.Factory.StartNew(s => ((IKeystonelogin)s).GenerateOTPAsync(keystoneLoginGuid, newEmailAddress, newMobilePhoneNumber, appCode), operations, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default).Unwrap().GetAwaiter().GetResult();
            }

            /// <summary>
            /// GenerateOTP
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='keystoneLoginGuid'></param>
            /// <param name='newEmailAddress'></param>
            /// <param name='newMobilePhoneNumber'></param>
            /// <param name='appCode'></param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<GeneralResponse> GenerateOTPAsync(this IKeystonelogin operations, System.Guid keystoneLoginGuid, string newEmailAddress, string newMobilePhoneNumber, System.Guid appCode, CancellationToken cancellationToken = default(CancellationToken))
            {
                // The request method receives the arguments in the order of the signature,
                // followed by null headers and the token.
                using (var _result = await operations.GenerateOTPWithHttpMessagesAsync(keystoneLoginGuid, newEmailAddress, newMobilePhoneNumber, appCode, null, cancellationToken).ConfigureAwait(false))
                {
                    // Only the body is returned, after the response is disposed.
                    return _result.Body;
                }
            }

            /// <summary>
            /// VerifyOTP
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='keystoneLoginGuid'></param>
            /// <param name='otp'></param>
            /// <param name='appCode'></param>
            public static GeneralResponse VerifyOTP(this IKeystonelogin operations, System.Guid keystoneLoginGuid, string otp, System.Guid appCode)
            {
                // Blocking form of VerifyOTPAsync; the otp string is passed unchanged, with no
                // trimming or format check.
                return Task.Factory.StartNew(s => ((IKeystonelogin)s).VerifyOTPAsync(keystoneLoginGuid, otp, appCode), operations, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default).Unwrap().GetAwaiter().GetResult();
            }

            /// <summary>
            /// VerifyOTP
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='keystoneLoginGuid'></param>
            /// <param name='otp'></param>
            /// <param name='appCode'></param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<GeneralResponse> VerifyOTPAsync(this IKeystonelogin operations, System.Guid keystoneLoginGuid, string otp, System.Guid appCode, CancellationToken cancellationToken = default(CancellationToken))
            {
                // The call is passed on unchanged, with no custom headers.
                using (var _result = await operations.VerifyOTPWithHttpMessagesAsync(keystoneLoginGuid, otp, appCode, null, cancellationToken).ConfigureAwait(false))
                {
                    // The GeneralResponse body reports whether the code was accepted.
                    return _result.Body;
                }
            }

        /// <summary>
        /// Register
        /// </summary>
        /// <param name='operations'>
        /// The operations group for this extension method.
        /// </param>
        /// <param name='data'></param>
        /// <param name='validate'></param>
        public static GeneralResponse Register(this IKeystonelogin operations, AddUserData data, bool? validate = default(bool?))
        {
            // validate defaults to null, which is a third state distinct from false; it is passed
            // on unchanged, so how null is sent is up to the request method.
            return Task.Factory.StartNew(s => ((IKeystonelogin)s).RegisterAsync(data, validate), operations, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default).Unwrap().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Register
        /// </summary>
        /// <param name='operations'>
        /// The operations group for this extension method.
        /// </param>
        /// <param name='data'></param>
        /// <param name='validate'></param>
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        public static async System.Threading.Tasks.Task<GeneralResponse> RegisterAsync(this IKeystonelogin operations, AddUserData data, bool? validate = default(bool?), CancellationToken cancellationToken = default(CancellationToken))
            {
                // validate is passed through as bool?, keeping null distinct from false.
                using (var _result = await operations.RegisterWithHttpMessagesAsync(data, validate, null, cancellationToken).ConfigureAwait(false))
                {
                    // Only the body is returned, after the response is disposed.
                    return _result.Body;
                }
            }

            /// <summary>
            /// UpdateUser
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='data'></param>
            public static GeneralResponse UpdateUser(this IKeystonelogin operations, UpdateUserData data)
            {
                // data is captured by reference, as in Register, and read when the pooled task
                // runs.
                return Task.Factory.StartNew(s => ((IKeystonelogin)s).UpdateUserAsync(data), operations, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default).Unwrap().GetAwaiter().GetResult();
            }

            /// <summary>
            /// UpdateUser
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='data'></param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<GeneralResponse> UpdateUserAsync(this IKeystonelogin operations, UpdateUserData data, CancellationToken cancellationToken = default(CancellationToken))
            {
                // The call is passed on unchanged, with no custom headers.
                using (var _result = await operations.UpdateUserWithHttpMessagesAsync(data, null, cancellationToken).ConfigureAwait(false))
                {
                    // Only the body is returned, after the response is disposed.
                    return _result.Body;
                }
            }

            /// <summary>
            /// EmailInUse
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='emailAddress'></param>
            /// <param name='currentEmailAddress'></param>
            /// <param name='appCode'></param>
            public static GeneralResponse EmailInUse(this IKeystonelogin operations, string emailAddress, string currentEmailAddress, System.Guid appCode)
            {
                // currentEmailAddress is passed beside emailAddress, and both are strings;
                // swapping them would still compile, so keep their order in step with
                // EmailInUseAsync.
                return Task.Factory.StartNew(s => ((IKeystonelogin)s).EmailInUseAsync(emailAddress, currentEmailAddress, appCode), operations, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default).Unwrap().GetAwaiter().GetResult();
            }

            /// <summary>
            /// EmailInUse
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='emailAddress'></param>
            /// <param name='currentEmailAddress'></param>
            /// <param name='appCode'></param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<GeneralResponse> EmailInUseAsync(this IKeystonelogin operations, string emailAddress, string currentEmailAddress, System.Guid appCode, CancellationToken cancellationToken = default(CancellationToken))
            {
                // Both addresses go on as given, null included.
                using (var _result = await operations.EmailInUseWithHttpMessagesAsync(emailAddress, currentEmailAddress, appCode, null, cancellationToken).ConfigureAwait(false))
                {
                    // The GeneralResponse body carries the in-use result, not a plain bool.
                    return _result.Body;
                }
            }

            /// <summary>
            /// UserNameInUse
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='userName'></param>
            /// <param name='appCode'></param>
            public static GeneralResponse UserNameInUse(this IKeystonelogin operations, string userName, System.Guid appCode)
            {
                // Blocking form of UserNameInUseAsync.
                return Task.Factory.StartNew(s => ((IKeystonelogin)s).UserNameInUseAsync(userName, appCode), operations, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default).Unwrap().GetAwaiter().GetResult();
            }

            /// <summary>
            /// UserNameInUse
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='userName'></param>
            /// <param name='appCode'></param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<GeneralResponse> UserNameInUseAsync(this IKeystonelogin operations, string userName, System.Guid appCode, CancellationToken cancellationToken = default(CancellationToken))
            {
                // userName is passed unchanged, with no trimming or change of case.
                using (var _result = await operations.UserNameInUseWithHttpMessagesAsync(userName, appCode, null, cancellationToken).ConfigureAwait(false))
                {
                    // Only the body is returned, after the response is disposed.
                    return _result.Body;
                }
            }

            /// <summary>
            /// ChangePassword
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='keystoneIdUserGuid'></param>
            /// <param name='oldPassword'></param>
            /// <param name='newPassword'></param>
            /// <param name='newPasswordConfirmed'></param>
            /// <param name='appCode'></param>
            public static GeneralResponse ChangePassword(this IKeystonelogin operations, System.Guid keystoneIdUserGuid, string oldPassword, string newPassword, string newPasswordConfirmed, System.Guid appCode)
            {
                // Three password strings are passed by position; keep their order in step with
                // ChangePasswordAsync, because a swap between them would compile without error.
                return Task.Factory.StartNew(s => ((IKeystonelogin)s).ChangePasswordAsync(keystoneIdUserGuid, oldPassword, newPassword, newPasswordConfirmed, appCode), operations, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default).Unwrap().GetAwaiter().GetResult();
            }

            /// <summary>
            /// ChangePassword
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='keystoneIdUserGuid'></param>
            /// <param name='oldPassword'></param>
            /// <param name='newPassword'></param>
            /// <param name='newPasswordConfirmed'></param>
            /// <param name='appCode'></param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<GeneralResponse> ChangePasswordAsync(this IKeystonelogin operations, System.Guid keystoneIdUserGuid, string oldPassword, string newPassword, string newPasswordConfirmed, System.Guid appCode, CancellationToken cancellationToken = default(CancellationToken))
            {
                // The passwords stay in the closure and in the request until collected, and
                // nothing in this wrapper clears them.
                using (var _result = await operations.ChangePasswordWithHttpMessagesAsync(keystoneIdUserGuid, oldPassword, newPassword, newPasswordConfirmed, appCode, null, cancellationToken).ConfigureAwait(false))
                {
                    // Only the body is returned, after the response is disposed.
                    return _result.Body;
                }
            }

            /// <summary>
            /// ResetPassword
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='keystoneIdUserGuid'></param>
            /// <param name='appCode'></param>
            public static GeneralResponse ResetPassword(this IKeystonelogin operations, System.Guid keystoneIdUserGuid, System.Guid appCode)
            {
                // Blocking form of ResetPasswordAsync.
                return Task.Factory.StartNew(s => ((IKeystonelogin)s).ResetPasswordAsync(keystoneIdUserGuid, appCode), operations, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default).Unwrap().GetAwaiter().GetResult();
            }

            /// <summary>
            /// ResetPassword
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='keystoneIdUserGuid'></param>
            /// <param name='appCode'></param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<GeneralResponse> ResetPasswordAsync(this IKeystonelogin operations, System.Guid keystoneIdUserGuid, System.Guid appCode, CancellationToken cancellationToken = default(CancellationToken))
            {
                // The call is passed on unchanged, with no custom headers.
                using (var _result = await operations.ResetPasswordWithHttpMessagesAsync(keystoneIdUserGuid, appCode, null, cancellationToken).ConfigureAwait(false))
                {
                    // Only the body is returned, after the response is disposed.
                    return _result.Body;
                }
            }

            /// <summary>
            /// ForgotUserName
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='email'></param>
            /// <param name='domain'></param>
            /// <param name='appCode'></param>
            public static GeneralResponse ForgotUserName(this IKeystonelogin operations, string email, string domain, System.Guid appCode)
            {
                // email and domain are both strings passed by position; keep their order in step
                // with ForgotUserNameAsync.
                return Task.Factory.StartNew(s => ((IKeystonelogin)s).ForgotUserNameAsync(email, domain, appCode), operations, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default).Unwrap().GetAwaiter().GetResult();
            }

            /// <summary>
            /// ForgotUserName
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='email'></param>
            /// <param name='domain'></param>
            /// <param name='appCode'></param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<GeneralResponse> ForgotUserNameAsync(this IKeystonelogin operations, string email, string domain, System.Guid appCode, CancellationToken cancellationToken = default(CancellationToken))
            {
                // The arguments are passed on unchanged, with null headers.
                using (var _result = await operations.ForgotUserNameWithHttpMessagesAsync(email, domain, appCode, null, cancellationToken).ConfigureAwait(false))
                {
                    // Only the body is returned, after the response is disposed.
                    return _result.Body;
                }
            }

            /// <summary>
            /// UnlockUser
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='keystoneIdUserGuid'></param>
            /// <param name='appCode'></param>
            public static GeneralResponse UnlockUser(this IKeystonelogin operations, System.Guid keystoneIdUserGuid, System.Guid appCode)
            {
                // Blocking form of UnlockUserAsync.
                return Task.Factory.StartNew(s => ((IKeystonelogin)s).UnlockUserAsync(keystoneIdUserGuid, appCode), operations, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default).Unwrap().GetAwaiter().GetResult();
            }

            /// <summary>
            /// UnlockUser
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='keystoneIdUserGuid'></param>
            /// <param name='appCode'></param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<GeneralResponse> UnlockUserAsync(this IKeystonelogin operations, System.Guid keystoneIdUserGuid, System.Guid appCode, CancellationToken cancellationToken = default(CancellationToken))
            {
                // The call is passed on unchanged, with no custom headers.
                using (var _result = await operations.UnlockUserWithHttpMessagesAsync(keystoneIdUserGuid, appCode, null, cancellationToken).ConfigureAwait(false))
                {
                    // Only the body is returned, after the response is disposed.
                    return _result.Body;
                }
            }

            /// <summary>
            /// GetUserProfile
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='keystoneIdUserGuid'></param>
            /// <param name='appCode'></param>
            public static UserProfile GetUserProfile(this IKeystonelogin operations, System.Guid keystoneIdUserGuid, System.Guid appCode)
            {
                // Blocking form of GetUserProfileAsync.
                return Task.Factory.StartNew(s => ((IKeystonelogin)s).GetUserProfileAsync(keystoneIdUserGuid, appCode), operations, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default).Unwrap().GetAwaiter().GetResult();
            }

            /// <summary>
            /// GetUserProfile
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='keystoneIdUserGuid'></param>
            /// <param name='appCode'></param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<UserProfile> GetUserProfileAsync(this IKeystonelogin operations, System.Guid keystoneIdUserGuid, System.Guid appCode, CancellationToken cancellationToken = default(CancellationToken))
            {
                // The call is passed on unchanged, with no custom headers.
                using (var _result = await operations.GetUserProfileWithHttpMessagesAsync(keystoneIdUserGuid, appCode, null, cancellationToken).ConfigureAwait(false))
                {
                    // The profile is returned as a deserialized object that does not depend on the
                    // disposed response.
                    return _result.Body;
                }
            }

            /// <summary>
            /// Passwordstrength
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='serviceRequestPasswordCheck'></param>
            public static PasswordCheckResponse Passwordstrength(this IKeystonelogin operations, ServiceRequestPasswordCheck serviceRequestPasswordCheck)
            {
                // This operation takes no appCode argument; whatever the service needs travels
                // inside serviceRequestPasswordCheck.
                return Task.Factory.StartNew(s => ((IKeystonelogin)s).PasswordstrengthAsync(serviceRequestPasswordCheck), operations, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default).Unwrap().GetAwaiter().GetResult();
            }

            /// <summary>
            /// Passwordstrength
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='serviceRequestPasswordCheck'></param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<PasswordCheckResponse> PasswordstrengthAsync(this IKeystonelogin operations, ServiceRequestPasswordCheck serviceRequestPasswordCheck, CancellationToken cancellationToken = default(CancellationToken))
            {
                // The request object is passed through as it is, with no copy taken.
                using (var _result = await operations.PasswordstrengthWithHttpMessagesAsync(serviceRequestPasswordCheck, null, cancellationToken).ConfigureAwait(false))
                {
                    // It returns PasswordCheckResponse rather than GeneralResponse, so callers
                    // cannot handle it the same way as the other operations.
                    return _result.Body;
                }
            }
    }
}
