/*
 * Describes a narrative report as a tree in which agencies contain parts, parts contain sections
 * and sections contain questions. Each question carries a text answer and an optional list of
 * checkbox headings with their checked state. FontMultiplier is a decimal scale stored with the
 * report and reads 0 if never assigned. Every list starts null.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.AggregateNarrativeReport
{
    public class AggregateNarrativeReportViewModel
    {
        public decimal FontMultiplier { get; set; }
        public string AgencyName { get; set; }
        public string ReportHeaderText { get; set; }
        public List<AggregateNarrativeAgencyViewModel> Agencies { get; set; }
    }

    public class AggregateNarrativeAgencyViewModel
    {
        public string AgencyName { get; set; }
        public List<AggregateNarrativePartViewModel> Parts { get; set; }
    }

    public class AggregateNarrativePartViewModel
    {
        public string PartName { get; set; }
        public List<AggregateNarrativeSectionViewModel> Sections { get; set; }
    }

    public class AggregateNarrativeSectionViewModel
    {
        public string SectionName { get; set; }
        public List<AggregateNarrativeQuestionViewModel> Questions { get; set; }
    }

    public class AggregateNarrativeQuestionViewModel
    {
        public string QuestionText { get; set; }
        public string Answer { get; set; }
        public List<AggregateNarrativeCheckboxViewModel> Checkboxes { get; set; }
    }

    public class AggregateNarrativeCheckboxViewModel
    {
        public string HeadingText { get; set; }
        public bool IsChecked { get; set; }
    }
}
