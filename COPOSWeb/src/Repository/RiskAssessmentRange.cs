namespace COPOSWeb.Repository;

/// <summary>
/// The score thresholds of the low, medium and high risk levels for one report; keyed by ReportId.
/// </summary>
public partial class RiskAssessmentRange
{
    public int ReportId { get; set; }

    public int LowRiskLowerThreshold { get; set; }

    public int LowRiskUpperThreshold { get; set; }

    public int MediumRiskLowerThreshold { get; set; }

    public int MediumRiskUpperThreshold { get; set; }

    public int HighRiskLowerThreshold { get; set; }

    public int HighRiskUpperThreshold { get; set; }

    public int MinValue { get; set; }

    public int MaxValue { get; set; }
}
