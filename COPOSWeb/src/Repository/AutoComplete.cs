/*
 * Links an optional operator to a left and a right group within a section, ordered by Corder;
 * every key and navigation is nullable, so any part may be missing.
 */
namespace COPOSWeb.Repository;

public class AutoComplete
{
    public int AutoCompleteId { get; set; }

    public int? Operator { get; set; }

    public int? LeftGroup { get; set; }

    public int? RightGroup { get; set; }

    public int? SectionId { get; set; }

    public int? Corder { get; set; }

    public virtual Group? LeftGroupNavigation { get; set; }

    public virtual OperatorType? OperatorNavigation { get; set; }

    public virtual Group? RightGroupNavigation { get; set; }

    public virtual Section? Section { get; set; }
}
