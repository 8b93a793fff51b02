/*
 * An enrollment goals form made of sections of questions. Each question carries target and
 * enrollment numbers and an optional other text, with an error flag and tooltip for each of those
 * three inputs, plus an overall validity flag and error message. The report year, read-only flag,
 * send-back model and status model match the other work plan sections.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.WorkPlan
{
    public class EnrollmentGoalsViewModel
    {
        public int ReportYear { get; set; }

        public WorkPlanSendBackViewModel WorkPlanSendBackModel { get; set; }

        public bool Readonly { get; set; }
        public List<EnrollmentGoalsSectionViewModel> Sections { get; set; }

        public WorkPlanStatusViewModel Status { get; set; }
    }

    public class EnrollmentGoalsSectionViewModel
    {
        public int SectionId { get; set; }
        public string SectionName { get; set; }
        public List<EnrollmentGoalsQuestionViewModel> Questions { get; set; }
    }

    public class EnrollmentGoalsQuestionViewModel
    {
        public int QuestionId { get; set; }
        public string ShortText { get; set; }
        public string QuestionText { get; set; }
        public int Order { get; set; }
        public bool HasAnswers { get; set; }
        public bool IsValid { get; set; }
        public bool IsOther { get; set; }
        public string OtherText { get; set; }
        public int Target { get; set; }
        public int Enrollment { get; set; }
        /// <summary>
        /// Each input has its own error flag and tooltip pair, so an error can be tied to one field
        /// rather than only to ErrorMessage.
        /// </summary>
        public bool OtherTextError { get; set; }
        public string OtherTextTooltip { get; set; }
        public bool TargetError { get; set; }
        public string TargetTooltip { get; set; }
        public bool EnrollmentError { get; set; }
        public string EnrollmentTooltip { get; set; }
        public bool IsAutoCalculated { get; set; }

        public bool IsDisabled { get; set; }

        public string ErrorMessage { get; set; }

        public bool IsVisibleAdditionalIndicator { get; set; }
        public bool IsAvailableAdditionalIndicator { get; set; }
    }
}
