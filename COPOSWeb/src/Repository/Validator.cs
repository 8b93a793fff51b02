/*
 * Rule tied to an optional section that relates a left and a right Group through an OperatorType
 * and carries an error message and severity. Every foreign key is nullable.
 */
namespace COPOSWeb.Repository;

public partial class Validator
{
    public int ValidatorId { get; set; }

    public int? Operator { get; set; }

    public int? LeftGroup { get; set; }

    public int? RightGroup { get; set; }

    public int? SectionId { get; set; }

    public string? ErrorMessage { get; set; }

    public int? Severity { get; set; }

    public virtual Group? LeftGroupNavigation { get; set; }

    public virtual OperatorType? OperatorNavigation { get; set; }

    public virtual Group? RightGroupNavigation { get; set; }

    public virtual Section? Section { get; set; }
}
