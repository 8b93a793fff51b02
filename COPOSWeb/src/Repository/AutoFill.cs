/*
 * Maps a required target heading, question and section to an optional source heading, question and
 * section; each source id and navigation may be null.
 */
namespace COPOSWeb.Repository;

public class AutoFill
{
    public int ToHeadingId { get; set; }

    public int ToQuestionId { get; set; }

    public int ToSectionId { get; set; }

    public int? FromHeadingId { get; set; }

    public int? FromQuestionId { get; set; }

    public int? FromSectionId { get; set; }

    public virtual Heading? FromHeading { get; set; }

    public virtual Section? FromSection { get; set; }

    public virtual Heading ToHeading { get; set; } = null!;

    public virtual Question ToQuestion { get; set; } = null!;

    public virtual Section ToSection { get; set; } = null!;
}
