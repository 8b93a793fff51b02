/*
 * Computes one number from a set of answers by combining the values of the group's items in order.
 * GetValue walks GroupItems2s and uses GroupType to pick a question and a heading for each item.
 * It asks that heading for the answer string and parses it as a decimal. The first value seeds the
 * total, and each later value is folded in with the single ArithmeticOperator, strictly left to
 * right with no operator precedence. The other collections record which AutoComplete, OverviewRule
 * and Validator rows refer to this group.
 */
using COPOSWeb.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace COPOSWeb.Repository;

public partial class Group
{
    public int GroupId { get; set; }

    public int? GroupType { get; set; }

    public int? ArithmeticOperator { get; set; }

    public virtual ArithmeticOperator ArithmeticOperatorNavigation { get; set; }

    public virtual GroupType GroupTypeNavigation { get; set; }

    public virtual ICollection<AutoComplete> AutoCompleteLeftGroupNavigations { get; set; } = new HashSet<AutoComplete>();

    public virtual ICollection<AutoComplete> AutoCompleteRightGroupNavigations { get; set; } = new HashSet<AutoComplete>();

    public virtual ICollection<GroupItems2> GroupItems2s { get; set; } = new HashSet<GroupItems2>();

    public virtual ICollection<OverviewRule> OverviewRules { get; set; } = new HashSet<OverviewRule>();

    public virtual ICollection<Validator> ValidatorLeftGroupNavigations { get; set; } = new HashSet<Validator>();

    public virtual ICollection<Validator> ValidatorRightGroupNavigations { get; set; } = new HashSet<Validator>();

    /// <summary>
    /// Returns 0 when the group has no items. isAggregate chooses GetAggregateAnswer, which
    /// receives the full question, heading and autocomplete lists, over GetAnswer, which uses only
    /// the question id, the answers and hasActiveOverride. Every answer must parse as a decimal, or
    /// decimal.Parse throws.
    /// </summary>
    public decimal GetValue(int headingId, int questionId, List<Question> questions, List<Heading> headings, List<Answer> answers, Boolean hasActiveOverride, List<AutoComplete> autoCompletes, bool isAggregate)
    {

        decimal runningTotal = 0;
        bool firstItem = true;

        foreach (GroupItems2 groupItem in this.GroupItems2s)
        {
            Question question; Heading heading;
            // GroupType must hold one of the listed values: a null fails the nullable cast and any
            // other value throws below. Questions mode varies the question and keeps heading
            // headingId. Headings mode keeps question questionId and varies the heading. Advanced
            // mode takes both from the item. Single throws unless exactly one match exists.
            switch ((COPOSWeb.Enums.GroupTypeEnum)this.GroupType)
            {
                case Enums.GroupTypeEnum.Questions:
                    question = questions.Single(q => q.QuestionId == groupItem.QuestionId);
                    heading = headings.Single(h => h.HeadingId == headingId);
                    break;
                case Enums.GroupTypeEnum.Headings:
                    question = questions.Single(q => q.QuestionId == questionId);
                    heading = headings.Single(h => h.HeadingId == groupItem.HeadingId);
                    break;
                case Enums.GroupTypeEnum.Advanced:
                    question = questions.Single(q => q.QuestionId == groupItem.QuestionId);
                    heading = headings.Single(h => h.HeadingId == groupItem.HeadingId);
                    break;
                default:
                    throw new NotImplementedException();
            }
            // The first item only seeds the total and no operator is applied to it, so a one-item
            // group returns that value unchanged.
            if (firstItem)
            {
                if (isAggregate)
                    runningTotal = decimal.Parse(heading.GetAggregateAnswer(question, questions, headings, autoCompletes, answers));
                else
                    runningTotal = decimal.Parse(heading.GetAnswer(question.QuestionId, answers, hasActiveOverride));
                firstItem = false;
            }
            else
            {
                decimal subtotal;
                if (isAggregate)
                    subtotal = decimal.Parse(heading.GetAggregateAnswer(question, questions, headings, autoCompletes, answers));
                else
                    subtotal = decimal.Parse(heading.GetAnswer(question.QuestionId, answers, hasActiveOverride));
                // The operator is read only from the second item on, so a null operator matters
                // only when there are two or more items. Example with Minus over 10, 4, 2: 10 - 4
                // = 6, then 6 - 2 = 4.
                switch ((COPOSWeb.Enums.ArithmeticOperatorEnum)this.ArithmeticOperator)
                {
                    case Enums.ArithmeticOperatorEnum.Divide:
                        // A zero divisor sets the whole running total to 0 instead of throwing,
                        // and later items combine from that 0: over 10, 0, 5 the result is 0.
                        if (subtotal != 0)
                            runningTotal /= subtotal;
                        else if (subtotal == 0)
                            runningTotal = 0;
                        break;
                    case Enums.ArithmeticOperatorEnum.Minus:
                        runningTotal -= subtotal;
                        break;
                    case Enums.ArithmeticOperatorEnum.Multiply:
                        runningTotal *= subtotal;
                        break;
                    case Enums.ArithmeticOperatorEnum.Plus:
                        runningTotal += subtotal;
                        break;
                    default:
                        throw new NotImplementedException();
                }

            }
        }
        return runningTotal;
    }
}
