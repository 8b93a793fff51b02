/*
 * Named rule optionally tied to a group, an arithmetic operator and a report; all three ids are
 * nullable, so any of them may be absent.
 */
namespace COPOSWeb.Repository
{
    public class OverviewRule
    {
        public int RuleId { get; set; }
        public string RuleName { get; set; }
        public int? GroupId { get; set; }
        public int? OperatorId { get; set; }
        public int? ReportId { get; set; }

        public virtual Group Group { get; set; }
        public virtual ArithmeticOperator Operator { get; set; }
        public virtual Report Report { get; set; }
    }
}
