using COPOSWeb.Enums;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository.Service.XmlExportService
{
    /// <summary>
    /// What the exports read of one report: its reporting agencies, its sections in report order
    /// (with their questions and headings) and every agency's answers. An agency with an active
    /// override is read with its override values.
    /// </summary>
    public class ReportExportContent
    {
        public Report Report { get; }
        public List<Agency> Agencies { get; }
        public List<Section> Sections { get; }
        private readonly List<DisabledCell> _disabledCells;
        private readonly Dictionary<int, List<Answer>> _answersByAgencyId;
        private readonly List<int> _activeOverrideAgencyIds;

        public ReportExportContent(COPOSWebContext context, int reportId)
        {
            Report = context.Reports.Single(r => r.ReportId == reportId);
            // Agencies of the report's work type whose reporting range holds the report.
            Agencies = context.Agencies
                .Where(a => Report.WorkTypeId == null || a.AgencyWorkTypes.Any(t => t.WorkTypeId == Report.WorkTypeId))
                .Where(a => a.FirstReportId != null)
                .ToList()
                .Where(a => a.IsReportingEntity(reportId))
                .OrderBy(a => a.AgencyName)
                .ToList();
            Sections = context.Sections.Include(s => s.Part).Include(s => s.Headings).Include(s => s.Questions)
                .Where(s => s.Part.ReportId == reportId)
                .ToList()
                .OrderBy(s => s.Part.LinkOrder).ThenBy(s => s.Sorder)
                .ToList();
            var questionIds = Questions.Select(q => q.QuestionId).ToList();
            _disabledCells = context.DisabledCells.Where(d => questionIds.Contains(d.QuestionId)).ToList();
            _answersByAgencyId = context.Answers.Where(a => a.ReportId == reportId).ToList()
                .GroupBy(a => a.AgencyId).ToDictionary(g => g.Key, g => g.ToList());
            _activeOverrideAgencyIds = context.Overrides.Where(o => o.ReportId == reportId && o.Status == (int)OverrideStatus.Active)
                .Select(o => o.AgencyId).ToList();
        }

        public IEnumerable<Question> Questions => Sections.SelectMany(s => s.Questions.OrderBy(q => q.Qorder));

        /// <summary>
        /// The headings of the question's section in order, less the cells that take no answer.
        /// </summary>
        public IEnumerable<Heading> GetHeadings(Question question)
        {
            return question.Section.Headings.OrderBy(h => h.Horder)
                .Where(h => !_disabledCells.Any(d => d.QuestionId == question.QuestionId && d.HeadingId == h.HeadingId));
        }

        /// <summary>
        /// As Heading.GetAnswer reads it: "0" when the agency gave no answer.
        /// </summary>
        public string GetAnswer(Agency agency, Question question, Heading heading)
        {
            var answers = _answersByAgencyId.GetValueOrDefault(agency.AgencyId) ?? new List<Answer>();
            return heading.GetAnswer(question.QuestionId, answers, _activeOverrideAgencyIds.Contains(agency.AgencyId));
        }
    }
}
