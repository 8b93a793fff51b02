/*
 * A lookup of report kinds, each an id and a name.
 */
namespace COPOSWeb.Repository;

public partial class ReportType
{
    public int ReportTypeId { get; set; }

    public string? ReportTypeName { get; set; }
}
