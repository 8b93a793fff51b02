/*
 * Warning rule for a question under a heading. It stores two value-and-operator pairs
 * (Value1/Operator1 and Value2/Operator2) plus a LogicalOperator id, each resolved through the
 * navigations below. Only HeadingId and QuestionId are required.
 */
namespace COPOSWeb.Repository;

public partial class ValidationWarning
{
    public int Id { get; set; }

    public int HeadingId { get; set; }

    public int QuestionId { get; set; }

    public decimal? Value1 { get; set; }

    public int? Operator1 { get; set; }

    public int? LogicalOperator { get; set; }

    public int? Operator2 { get; set; }

    public decimal? Value2 { get; set; }

    public virtual Heading Heading { get; set; } = null!;

    public virtual LogicalOperator? LogicalOperatorNavigation { get; set; }

    public virtual ArithmeticOperator? Operator1Navigation { get; set; }

    public virtual ArithmeticOperator? Operator2Navigation { get; set; }

    public virtual Question Question { get; set; } = null!;
}
