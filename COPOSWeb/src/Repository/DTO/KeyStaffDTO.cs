/*
 * Copies a KeyStaff entity into a flat transfer object. The entity's EmployeeId becomes
 * KeyStaffId, its numeric Disposed becomes a bool, and PhoneDisplay is built from the phone and
 * extension.
 */
using COPOSWeb.ExtensionMethods;

namespace COPOSWeb.Repository.DTO;

public class KeyStaffDTO
{
    public int KeyStaffId { get; set; }
    public string Fname { get; set; }
    public string Lname { get; set; }
    public string JobTitle { get; set; }
    public string CsbgRole { get; set; }
    public string Phone { get; set; }
    public string PhoneDisplay { get; set; }
    public string Email { get; set; }
    public int? AgencyId { get; set; }
    public bool Disposed { get; set; }
    public string Extension { get; set; }
    public int WorkTypeId { get; set; }

    /// <summary>
    /// Leaves every property at its default, so PhoneDisplay is not built.
    /// </summary>
    public KeyStaffDTO() { }

    public KeyStaffDTO(KeyStaff keyStaff)
    {
        KeyStaffId = keyStaff.EmployeeId;
        Fname = keyStaff.Fname;
        Lname = keyStaff.Lname;
        JobTitle = keyStaff.JobTitle;
        CsbgRole = keyStaff.Csbgrole;
        Phone = keyStaff.Phone;
        Email = keyStaff.Email;
        AgencyId = keyStaff.AgencyId;
        // Only exactly 1 maps to true; 0, 2 or any other value gives false.
        Disposed = keyStaff.Disposed == 1 ? true : false;
        Extension = keyStaff.Extension;
        WorkTypeId = keyStaff.WorkTypeId;
        // A null phone becomes an empty string. When Extension.HasValue() is true, " Ext. " and
        // the extension are appended, so 555-0100 with 12 gives "555-0100 Ext. 12", and a null
        // phone with 12 gives " Ext. 12".
        PhoneDisplay = (Phone ?? "");
        if (Extension.HasValue())
        {
            PhoneDisplay = PhoneDisplay + " Ext. " + Extension;
        }
    }
}
