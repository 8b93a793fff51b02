using System.Collections.Generic;

namespace COPOSWeb.Repository;

/// <summary>
/// One row of a report section's grid; the section's headings are its columns.
/// </summary>
public partial class Question
{
    public int QuestionId { get; set; }

    public int? SectionId { get; set; }

    public string? Qtext { get; set; }

    public int? Qorder { get; set; }

    public string? HelpText { get; set; }

    public bool? OtherColumn { get; set; }

    public string? ShortQuestionText { get; set; }

    public string? XmltagName { get; set; }

    public bool? SpecialXml { get; set; }

    public bool? RequiresLivingWageDefinition { get; set; }

    public virtual Section? Section { get; set; }
}
