/*
 * One row of need, existing-program and funded-program text for a discretionary request; Order
 * places it among that request's rows.
 */
namespace COPOSWeb.Repository;

public partial class DiscretionaryRequestAnswer
{
    public int Id { get; set; }

    public int DiscretionaryRequestId { get; set; }

    public string IdentifiedNeed { get; set; }

    public string ExistingProgram { get; set; }

    public string FundedProgram { get; set; }

    public int Order { get; set; }
}
