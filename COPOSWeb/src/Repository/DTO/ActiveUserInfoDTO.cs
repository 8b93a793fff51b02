namespace COPOSWeb.Repository.DTO;

/// <summary>
/// What a page posts about the signed-in user's activity: the page being viewed and the work type
/// chosen.
/// </summary>
public class ActiveUserInfoDTO
{
    public string? CurrentUrl { get; set; }
    public int? WorkTypeId { get; set; }
}
