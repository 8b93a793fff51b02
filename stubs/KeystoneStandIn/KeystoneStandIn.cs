// STAND-IN for the Keystone sign-in service: it is not the real service. It answers the routes
// that the WelvoTroWebAPIClient client (WelvoTro.WebAPI.Client) calls, for the accounts in accounts.json, with
// sessions kept in memory. See README.md.
using System.Collections.Concurrent;
using Newtonsoft.Json;
using WelvoTro.WebAPI.Client.Models;
using ResponseCode = WelvoTro.WebAPI.Client.WelvoTroClient.Models.Enums.WelvoTroResponseCode;
using IdStore = WelvoTro.WebAPI.Client.WelvoTroClient.Models.Enums.IdStore;

namespace KeystoneStandIn;

/// <summary>One sign-in account, as read from accounts.json.</summary>
public sealed class KeystoneAccount
{
    public string Username { get; set; } = "";
    public string Password { get; set; } = "";
    public Guid KeystoneIdUserGuid { get; set; }
    public int KeystoneIdUserID { get; set; }
    public string FirstName { get; set; } = "";
    public string LastName { get; set; } = "";
    public string Email { get; set; } = "";
    public string? MobilePhoneNumber { get; set; }
}

/// <summary>The accounts and the live sessions (session id → session).</summary>
public sealed class KeystoneDirectory
{
    private sealed record Session(int Id, KeystoneAccount Account, DateTime StartTime);

    private readonly IReadOnlyList<KeystoneAccount> _accounts;
    private readonly ConcurrentDictionary<int, Session> _sessions = new();
    private int _lastSessionId = 1000;

    public KeystoneDirectory(IEnumerable<KeystoneAccount> accounts)
    {
        _accounts = accounts.ToList();
    }

    public static KeystoneDirectory Load(string path)
    {
        var accounts = JsonConvert.DeserializeObject<List<KeystoneAccount>>(File.ReadAllText(path))
            ?? throw new InvalidDataException($"{path} holds no accounts");
        return new KeystoneDirectory(accounts);
    }

    public int AccountCount => _accounts.Count;

    private KeystoneAccount? FindByName(string? username) =>
        _accounts.FirstOrDefault(a => string.Equals(a.Username, username, StringComparison.OrdinalIgnoreCase));

    private KeystoneAccount? FindByGuid(Guid guid) =>
        _accounts.FirstOrDefault(a => a.KeystoneIdUserGuid == guid);

    /// <summary>Checks name and password; on success opens a new session.</summary>
    public UserSessionProfileInfo Login(LoginUser user)
    {
        var account = FindByName(user.Username);
        if (account == null)
        {
            return new UserSessionProfileInfo(Failure(ResponseCode.USERNAME_NOT_FOUND, "User name not found."));
        }
        if (account.Password != user.Password)
        {
            return new UserSessionProfileInfo(Failure(ResponseCode.INCORRECT_PASSWORD, "Incorrect password."));
        }
        var session = new Session(Interlocked.Increment(ref _lastSessionId), account, DateTime.UtcNow);
        _sessions[session.Id] = session;
        return new UserSessionProfileInfo(SessionInfo(session, "Login successful."), Profile(account, session.StartTime));
    }

    /// <summary>Ends the session if it is live and belongs to userName.</summary>
    public bool LogOut(int sessionId, string? userName)
    {
        return _sessions.TryGetValue(sessionId, out var session)
            && string.Equals(session.Account.Username, userName, StringComparison.OrdinalIgnoreCase)
            && _sessions.TryRemove(sessionId, out _);
    }

    /// <summary>The live session with this id, for this user when a user is given.</summary>
    private Session? LiveSession(int sessionId, Guid? userGuid)
    {
        return _sessions.TryGetValue(sessionId, out var session)
            && (userGuid == null || session.Account.KeystoneIdUserGuid == userGuid)
            ? session
            : null;
    }

    public GeneralResponse CheckSession(int sessionId, Guid userGuid)
    {
        var session = LiveSession(sessionId, userGuid);
        return session == null
            ? new GeneralResponse((int)ResponseCode.INVALID_SESSION_ID, new List<string> { "Session is not valid." }, userGuid, false)
            : new GeneralResponse((int)ResponseCode.OK, new List<string> { "Session is valid." }, userGuid, true);
    }

    public UserSessionInfo SessionInfo(int sessionId, Guid? userGuid)
    {
        var session = LiveSession(sessionId, userGuid);
        return session == null
            ? Failure(ResponseCode.INVALID_SESSION_ID, "Session is not valid.")
            : SessionInfo(session, "Session is valid.");
    }

    public UserProfile? Profile(Guid userGuid)
    {
        var account = FindByGuid(userGuid);
        return account == null ? null : Profile(account, null);
    }

    /// <summary>The WelvoTro profile; id is the Keystone GUID or the user name.</summary>
    public UserProfileInfo? ProfileInfo(string? id)
    {
        var account = Guid.TryParse(id, out var guid) ? FindByGuid(guid) : FindByName(id);
        if (account == null)
        {
            return null;
        }
        return new UserProfileInfo(
            identityProvider: (int)IdStore.KeystoneID,
            keystoneIdUserID: account.KeystoneIdUserID,
            keystoneIdUserGuid: account.KeystoneIdUserGuid,
            username: account.Username,
            email: account.Email,
            firstName: account.FirstName,
            lastName: account.LastName,
            mobilePhone: account.MobilePhoneNumber);
    }

    private static UserSessionInfo Failure(ResponseCode code, string message) =>
        new UserSessionInfo(
            keystoneSessionInfo: new ServiceResponseSession((int)code, new List<string> { message }),
            message: message,
            identityProvider: (int)IdStore.KeystoneID,
            responseCode: (int)code);

    private static UserSessionInfo SessionInfo(Session session, string message) =>
        new UserSessionInfo(
            keystoneSessionInfo: new ServiceResponseSession(
                (int)ResponseCode.OK,
                new List<string> { message },
                new IdentityPortalSession(session.Id, session.Account.KeystoneIdUserGuid, session.StartTime)),
            keystoneIdUserGuid: session.Account.KeystoneIdUserGuid,
            sessionID: session.Id,
            message: message,
            identityProvider: (int)IdStore.KeystoneID,
            responseCode: (int)ResponseCode.OK);

    private static UserProfile Profile(KeystoneAccount account, DateTime? lastLogin) =>
        new UserProfile(
            keystoneIdUserID: account.KeystoneIdUserID,
            keystoneIdUserGuid: account.KeystoneIdUserGuid,
            userName: account.Username,
            firstName: account.FirstName,
            lastName: account.LastName,
            email: account.Email,
            mobilePhoneNumber: account.MobilePhoneNumber,
            isKeystoneAccount: true,
            isMfaEnabled: false,
            failedLoginAttempts: 0,
            lastLogin: lastLogin,
            accountIsDisabled: false,
            isAccountLockedOut: false);
}

/// <summary>The routes. Bodies are read and written with Newtonsoft, as the client does.</summary>
public static class KeystoneRoutes
{
    public static IEndpointRouteBuilder MapKeystoneStandIn(this IEndpointRouteBuilder app, KeystoneDirectory directory)
    {
        var keystone = app.MapGroup("/api/Keystonelogin");
        keystone.MapPost("/Login", async (HttpRequest request) =>
            await ReadBody<LoginUser>(request) is { } user ? Json(directory.Login(user)) : Results.BadRequest());
        // No second factor here: LoginOTP checks name and password like Login.
        keystone.MapPost("/LoginOTP", async (HttpRequest request) =>
            await ReadBody<LoginUser>(request) is { } user ? Json(directory.Login(user)) : Results.BadRequest());
        keystone.MapPost("/LogOut", (int sessionID, string? userName, Guid appCode) =>
            Json(directory.LogOut(sessionID, userName)));
        keystone.MapGet("/CheckSession", (int sessionID, Guid keystoneIdUserGuid, Guid appCode) =>
            Json(directory.CheckSession(sessionID, keystoneIdUserGuid)));
        keystone.MapGet("/GetSessionInfo", (int sessionID, Guid appCode) =>
            Json(directory.SessionInfo(sessionID, null)));
        keystone.MapGet("/GetUserProfile", (Guid keystoneIdUserGuid, Guid appCode) =>
            directory.Profile(keystoneIdUserGuid) is { } profile ? Json(profile) : Results.NotFound());

        var welvoTro = app.MapGroup("/api/WelvoTro");
        welvoTro.MapPost("/PostDualLogin", async (HttpRequest request) =>
            await ReadBody<LoginUser>(request) is { } user ? Json(directory.Login(user).UserSessionInfo) : Results.BadRequest());
        welvoTro.MapGet("/GetCheckLogin", (string? sessionID, string? identityPortalUserGuid, string? appCode) =>
            int.TryParse(sessionID, out var id) && Guid.TryParse(identityPortalUserGuid, out var guid)
                ? Json(directory.SessionInfo(id, guid))
                : Results.BadRequest());
        welvoTro.MapGet("/GetUserProfile", (string? id, string? appCode) =>
            directory.ProfileInfo(id) is { } profile ? Json(profile) : Results.NotFound());
        return app;
    }

    private static IResult Json(object value) =>
        Results.Text(JsonConvert.SerializeObject(value), "application/json");

    private static async Task<T?> ReadBody<T>(HttpRequest request) where T : class
    {
        using var reader = new StreamReader(request.Body);
        try
        {
            return JsonConvert.DeserializeObject<T>(await reader.ReadToEndAsync());
        }
        catch (JsonException)
        {
            return null;
        }
    }
}
