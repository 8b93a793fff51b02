/*
 * Holds one report's risk thresholds: lower and upper bounds for low, medium and high risk, an
 * overall minimum and maximum, and the report year.
 */
namespace COPOSWeb.Repository.DTO
{
    public class RiskAssessmentRangeDTO
    {
        public int ReportId { get; set; }
        /// <summary>
        /// Plain ints; this class checks neither their order nor any overlap between bands.
        /// </summary>
        public int LowRiskLowerThreshold { get; set; }
        public int LowRiskUpperThreshold { get; set; }
        public int MediumRiskLowerThreshold { get; set; }
        public int MediumRiskUpperThreshold { get; set; }
        public int HighRiskLowerThreshold { get; set; }
        public int HighRiskUpperThreshold { get; set; }
        public int MinValue { get; set; }
        public int MaxValue { get; set; }
        public int ReportYear { get; set; }
    }
}
