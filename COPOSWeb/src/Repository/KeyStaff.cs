namespace COPOSWeb.Repository;

/// <summary>
/// A key staff member of an agency. Disposed is stored as a number: 1 is disposed.
/// </summary>
public partial class KeyStaff
{
    public int EmployeeId { get; set; }

    public string? Fname { get; set; }

    public string? Lname { get; set; }

    public string? JobTitle { get; set; }

    public string? Csbgrole { get; set; }

    public string? Phone { get; set; }

    public string? Email { get; set; }

    public string? Extension { get; set; }

    public int? AgencyId { get; set; }

    public int? Disposed { get; set; }

    public int WorkTypeId { get; set; }

    public virtual Agency? Agency { get; set; }
}
