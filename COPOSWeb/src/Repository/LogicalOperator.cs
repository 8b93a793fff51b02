namespace COPOSWeb.Repository;

/// <summary>
/// Lookup of the operators joining a validation warning's two comparisons (LogicalOperatorEnum).
/// </summary>
public partial class LogicalOperator
{
    public int LogicalOperatorId { get; set; }

    public string? Operator { get; set; }
}
