/*
 * Entity row for a section, keyed by SectionId, with nullable references to its part, its section
 * type and a preceding section. It also exposes the rows that point back at it as collections that
 * start as empty sets. These include questions, headings, validators, autocomplete and autofill
 * entries, and per-agency completion and modification records.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository;

public partial class Section
{
    public int SectionId { get; set; }

    public string? Sname { get; set; }

    public string? Stext { get; set; }

    public int? PartId { get; set; }

    public string? LinkName { get; set; }

    public int? SectionType { get; set; }

    public int? Sorder { get; set; }

    public string? HelpText { get; set; }

    public string? CommentsXmltagName { get; set; }

    /// <summary>
    /// This self-reference is paired with InversePreviousSection below, which holds the sections
    /// that point at this one.
    /// </summary>
    public int? PreviousSectionId { get; set; }

    public virtual Part? Part { get; set; }

    public virtual Section? PreviousSection { get; set; }

    public virtual SectionType? SectionTypeNavigation { get; set; }

    public virtual ICollection<AutoComplete> AutoCompletes { get; set; } = new HashSet<AutoComplete>();

    /// <summary>
    /// AutoFill rows reference sections through two separate relationships, split into these From
    /// and To collections.
    /// </summary>
    public virtual ICollection<AutoFill> AutoFillFromSections { get; set; } = new HashSet<AutoFill>();

    public virtual ICollection<AutoFill> AutoFillToSections { get; set; } = new HashSet<AutoFill>();

    public virtual ICollection<Heading> Headings { get; set; } = new HashSet<Heading>();

    public virtual ICollection<Section> InversePreviousSection { get; set; } = new HashSet<Section>();

    public virtual ICollection<Question> Questions { get; set; } = new HashSet<Question>();

    public virtual ICollection<SectionCompleted> SectionCompleteds { get; set; } = new HashSet<SectionCompleted>();

    public virtual ICollection<SectionModified> SectionModifieds { get; set; } = new HashSet<SectionModified>();

    public virtual ICollection<Validator> Validators { get; set; } = new HashSet<Validator>();
}
