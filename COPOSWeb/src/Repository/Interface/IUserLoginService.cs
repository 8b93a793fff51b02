/*
 * Covers login and logout, active-user tracking, the user agreement terms and signature, and the
 * environment name. It also handles Keystone-based system access requests. Access-request members
 * identify the requester by a keystone Guid string because no login Guid exists yet.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel.Login;
using COPOSWeb.Repository.ViewModel.RequestSystemAccess;

namespace COPOSWeb.Repository.Interface;

public interface IUserLoginService
{
    /// <summary>
    /// Takes the raw credentials plus a browser string and returns a LoginViewModel rather than a
    /// bare success flag.
    /// </summary>
    public LoginViewModel Login(string username, string password, string browser);
    public LoginViewModel Logout(Guid userLoginGuid);
    /// <summary>
    /// Returns a DateTime produced from the updated active-user info.
    /// </summary>
    public DateTime UpdateActiveUserInfo(ActiveUserInfoDTO activeUserInfo, Guid userLoginGuid);
    public string GetEnvironmentName();
    public RequestSystemAccessViewModel GetRequestSystemAccessViewModel(string keystoneGuid);
    public RequestSystemAccessWorkTypesViewModel GetRequestSystemAccessWorkTypesViewModel(int agencyId, string keystoneGuid);
    /// <summary>
    /// Takes only the request DTO, with no login or keystone identity beside it.
    /// </summary>
    public RequestSystemAccessResponseViewModel RequestSystemAccess(RequestSystemAccessDTO requestSystemAccess);
    public KeystoneResourcesViewModel GetKeystoneResourcesViewModel();
    public TermsViewModel GetTermsViewModel(Guid userLoginGuid);
    /// <summary>
    /// Reports through its bool whether the agreement was signed.
    /// </summary>
    public bool SignUserAgreement(Guid userLoginGuid);
    public List<ActiveUserViewModel> GetActiveUsers(Guid userLoginGuid);

}
