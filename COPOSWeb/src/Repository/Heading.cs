using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace COPOSWeb.Repository;

/// <summary>
/// One column of a report section's grid. QuestionType is the quarter (or target) the column
/// collects.
/// </summary>
public partial class Heading
{
    public int HeadingId { get; set; }

    public int? SectionId { get; set; }

    public string? Htext { get; set; }

    public int? Horder { get; set; }

    public int? QuestionType { get; set; }

    public int? AnswerTypeId { get; set; }

    public string? HelpText { get; set; }

    public bool? Required { get; set; }

    public bool? Cfdaballoon { get; set; }

    public string? MaxLength { get; set; }

    public int? HeadingTypeId { get; set; }

    public virtual Section? Section { get; set; }

    public virtual AnswerType? AnswerType { get; set; }

    public virtual HeadingType? HeadingType { get; set; }

    /// <summary>
    /// The stored answer of this heading for the question as text, "0" when there is none. With an
    /// active override the override value is read when one was entered.
    /// </summary>
    public string GetAnswer(int questionId, List<Answer> answers, bool hasActiveOverride)
    {
        string text = GetAnswerText(answers.FirstOrDefault(a => a.HeadingId == HeadingId && a.QuestionId == questionId), hasActiveOverride);
        return string.IsNullOrWhiteSpace(text) ? "0" : text;
    }

    /// <summary>
    /// Stored text of one answer, "" when there is none. With an active override an entered
    /// override value is read instead.
    /// </summary>
    public static string GetAnswerText(Answer? answer, bool hasActiveOverride)
    {
        if (answer == null) return "";
        if (hasActiveOverride && (answer.OverrideTypeDec != null || answer.OverrideTypeInt != null || !string.IsNullOrEmpty(answer.OverrideTypeVarChar)))
            return answer.OverrideTypeDec?.ToString(CultureInfo.InvariantCulture) ?? answer.OverrideTypeInt?.ToString(CultureInfo.InvariantCulture) ?? answer.OverrideTypeVarChar;
        return answer.TypeDec?.ToString(CultureInfo.InvariantCulture) ?? answer.TypeInt?.ToString(CultureInfo.InvariantCulture) ?? answer.TypeVarChar ?? "";
    }

    /// <summary>
    /// The answer of this heading for the question across every agency's answers. A cell that an
    /// auto-complete fills (it stands in the rule's left group) is computed again from the summed
    /// cells of the right group; any other cell is the sum of the agencies' answers.
    /// </summary>
    public string GetAggregateAnswer(Question question, List<Question> questions, List<Heading> headings, List<AutoComplete> autoCompletes, List<Answer> answers)
    {
        var autoComplete = autoCompletes.FirstOrDefault(a => a.LeftGroupNavigation != null && a.RightGroupNavigation != null
            && a.LeftGroupNavigation.GroupItems2s.Any(i => _IsCell(a.LeftGroupNavigation, i, question.QuestionId)));
        if (autoComplete != null)
            return autoComplete.RightGroupNavigation!.GetValue(HeadingId, question.QuestionId, questions, headings, answers, false, autoCompletes, true)
                .ToString(CultureInfo.InvariantCulture);

        decimal total = answers
            .Where(a => a.HeadingId == HeadingId && a.QuestionId == question.QuestionId)
            .Sum(a => decimal.TryParse(GetAnswerText(a, false), NumberStyles.Any, CultureInfo.InvariantCulture, out var value) ? value : 0);
        return total.ToString(CultureInfo.InvariantCulture);
    }

    private bool _IsCell(Group group, GroupItems2 item, int questionId)
    {
        return (COPOSWeb.Enums.GroupTypeEnum?)group.GroupType switch
        {
            COPOSWeb.Enums.GroupTypeEnum.Questions => item.QuestionId == questionId,
            COPOSWeb.Enums.GroupTypeEnum.Headings => item.HeadingId == HeadingId,
            _ => item.QuestionId == questionId && item.HeadingId == HeadingId
        };
    }
}
