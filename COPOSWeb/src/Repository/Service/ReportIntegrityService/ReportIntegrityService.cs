/*
 * Builds the integrity view of one agency's report and stores the agency's note on each domain.
 * GetReportIntegrityViewModel checks the caller's rights, then loads the report's sections, the
 * agency's answers and its notes once into memory. From these it fills one row per initiative
 * domain, compares money spent with the allotment plus processed discretionary funds, and turns
 * the submission service's status groups into completion rows. UpdateStatusReportNote writes the
 * notes that the next view reads back, and a non-empty note there turns an ExplainOrUpdate domain
 * status into Review.
 */
using System.Globalization;
using COPOSWeb.Enums;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.ReportIntegrity;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository.Service.ReportIntegrityService
{
    /// <summary>
    /// Checks an agency's report for consistency domain by domain. A domain's expenditure row is
    /// the question named like the domain (its first column the CSBG amount, the other columns
    /// other expenditures); its services, people and outcomes come from the sections named like
    /// the domain, the sections with enrolled and achieving columns (FNPI) giving people and
    /// outcomes. Money spent in a domain should show services, people and outcomes, and the other
    /// way round.
    /// </summary>
    public class ReportIntegrityService : IReportIntegrityService
    {
        private readonly COPOSWebContext _context;
        private readonly IReportSubmissionService _reportSubmissionService;

        public ReportIntegrityService(COPOSWebContext context, IReportSubmissionService reportSubmissionService)
        {
            _context = context;
            _reportSubmissionService = reportSubmissionService;
        }

        /// <summary>
        /// Resolves the caller from the login guid and throws when no user matches, so every public
        /// method fails before it reads or writes anything.
        /// </summary>
        private User _GetLoggedInUser(Guid userLoginGuid)
        {
            var loggedInUser = new User(_context).GetUserFromLoginGuid(userLoginGuid);
            if (loggedInUser == null) throw new Exception("User Not Found");
            return loggedInUser;
        }

        /// <summary>
        /// Lower-case words of a name without "and" and punctuation, so "Income, Infrastructure,
        /// and Asset Building" matches "Income Infrastructure Asset Building".
        /// </summary>
        private static string _Key(string? name) => string.Join(" ", new string((name ?? "").ToLowerInvariant().Select(ch => char.IsLetter(ch) ? ch : ' ').ToArray())
            .Split(' ', StringSplitOptions.RemoveEmptyEntries).Where(w => w != "and"));

        /// <summary>
        /// Takes the decimal answer when present, else the integer one, else 0, so text-only or
        /// blank answers add nothing to a sum.
        /// </summary>
        private static decimal _Value(Answer a) => a.TypeDec ?? a.TypeInt ?? 0;

        /// <summary>
        /// Amount 500 and total 12 give Ok; 500 and 0 give UpdateRequired (money with nothing to
        /// show); 0 and 12 give ExplainOrUpdate; 0 and 0 give NotApplicable. A negative value
        /// counts like zero because each test is "&gt; 0".
        /// </summary>
        private static int _Status(decimal amount, decimal total) =>
            (int)(amount > 0 && total > 0 ? ReportIntegrityStatus.Ok
                : amount > 0 ? ReportIntegrityStatus.UpdateRequired
                : total > 0 ? ReportIntegrityStatus.ExplainOrUpdate : ReportIntegrityStatus.NotApplicable);

        public ReportIntegrityViewModel GetReportIntegrityViewModel(GetReportIntegrityDTO getReportIntegrity, Guid userLoginGuid)
        {
            var user = _GetLoggedInUser(userLoginGuid);
            // A request with no agency falls back to the caller's own agency, and only system
            // administrators and aggregate read-only users may look at another agency.
            var agencyId = getReportIntegrity.AgencyId ?? user.AgencyId;
            if (agencyId != user.AgencyId && !user.IsUserType(UserTypeEnum.SystemAdministrator) && !user.IsUserType(UserTypeEnum.AggregateReadonly))
                throw new Exception("Invalid Permissions");
            var reportId = getReportIntegrity.ReportId;
            // Single throws when the report id doesn't exist, so the view is never built for a
            // missing report.
            var report = _context.Reports.Single(r => r.ReportId == reportId);
            var quarter = report.CurrentQuarter;
            // All sections of the report are loaded with their headings and questions, so the
            // matching and sums below run in memory, not as one query per domain.
            var sections = _context.Sections.Include(s => s.Part).Include(s => s.Headings).Include(s => s.Questions).Where(s => s.Part.ReportId == reportId).ToList();
            var answers = _context.Answers.Where(a => a.AgencyId == agencyId && a.ReportId == reportId).ToList();
            var notes = _context.AgencyStatusReportNotes.Where(n => n.AgencyId == agencyId && n.ReportId == reportId).ToList();
            // Adds every answer whose question is in the given rows and whose heading is in the
            // given columns, that is, the whole grid of those cells for this agency.
            decimal Sum(IEnumerable<Question> questions, IEnumerable<Heading> headings) =>
                answers.Where(a => questions.Any(q => q.QuestionId == a.QuestionId) && headings.Any(h => h.HeadingId == a.HeadingId)).Sum(_Value);
            bool IsFnpi(Section s) => s.Headings.Any(h => h.HeadingTypeId == (int)HeadingTypeEnum.Enrolled || h.HeadingTypeId == (int)HeadingTypeEnum.Acheiving);
            // Among the headings of one type, skips those for a quarter later than the report's
            // current quarter, keeps those with no quarter, and picks the one with the greatest
            // QuestionType value.
            Heading? Latest(Section s, HeadingTypeEnum type) => s.Headings
                .Where(h => h.HeadingTypeId == (int)type && (h.QuestionType <= quarter || h.QuestionType == (int)QuestionTypeEnum.None))
                .OrderByDescending(h => h.QuestionType).FirstOrDefault();
            // Keeps only numeric, non-balloon columns without a heading type, so enrolled and
            // achieving columns are left out, and orders them by Horder so that Take(1) is the
            // first column.
            IEnumerable<Heading> Numeric(IEnumerable<Heading> headings) => headings
                .Where(h => h.AnswerTypeId != (int)AnswerTypeEnum.Text && h.AnswerTypeId != (int)AnswerTypeEnum.CheckBox && h.AnswerTypeId != (int)AnswerTypeEnum.Percent)
                .Where(h => h.Cfdaballoon != true && h.HeadingTypeId == null).OrderBy(h => h.Horder);

            var model = new ReportIntegrityViewModel { Domains = [], OtherIndicators = [], MiscRows = [] };
            foreach (var domain in _context.M3InitiativeDomains.OrderBy(d => d.DomainId).ToList())
            {
                // Both the domain name and the section names and texts are reduced to keys, so a
                // section counts for a domain when its key merely contains the domain's key.
                var key = _Key(domain.DomainName);
                var domainSections = sections.Where(s => _Key(s.Sname).Contains(key) || _Key(s.Stext).Contains(key)).ToList();
                decimal amount = 0, other = 0;
                // Each section of the report is searched, not only the domain's own sections, for
                // question rows whose key equals the domain's key exactly. The first numeric
                // column of those rows adds to the CSBG amount, and the other columns add to the
                // other expenditures.
                foreach (var section in sections)
                {
                    var rows = section.Questions.Where(q => _Key(q.Qtext) == key).ToList();
                    var columns = Numeric(section.Headings).ToList();
                    amount += Sum(rows, columns.Take(1));
                    other += Sum(rows, columns.Skip(1));
                }
                // Services count only columns for the current quarter or with no quarter, so
                // earlier quarters' columns are not added twice.
                var services = domainSections.Where(s => !IsFnpi(s)).Sum(s => Sum(s.Questions, Numeric(s.Headings).Where(h => h.QuestionType == quarter || h.QuestionType == (int)QuestionTypeEnum.None)));
                // OfType drops the null that Latest returns when a section has no such heading, so
                // that section adds 0 instead of failing.
                var people = domainSections.Where(IsFnpi).Sum(s => Sum(s.Questions, new[] { Latest(s, HeadingTypeEnum.Enrolled) }.OfType<Heading>()));
                var outcomes = domainSections.Where(IsFnpi).Sum(s => Sum(s.Questions, new[] { Latest(s, HeadingTypeEnum.Acheiving) }.OfType<Heading>()));
                // A note is found by exact domain name, and a missing note becomes "", which
                // Explained treats as no explanation.
                var note = notes.FirstOrDefault(n => n.Domain == domain.DomainName)?.Note ?? "";
                int Explained(int status) => status == (int)ReportIntegrityStatus.ExplainOrUpdate && note != "" ? (int)ReportIntegrityStatus.Review : status;
                // Amount is Ok when spent, and Review when nothing is spent but services, people
                // or outcomes are shown. Totals are cast to int, which truncates, so 1234.75 shows
                // as 1234.
                model.Domains.Add(new DomainViewModel
                {
                    Name = domain.DomainName,
                    FormLevel = 1,
                    Amount = (int)amount,
                    AmountStatus = (int)(amount > 0 ? ReportIntegrityStatus.Ok : services + people + outcomes > 0 ? ReportIntegrityStatus.Review : ReportIntegrityStatus.NotApplicable),
                    OtherExpendituresTotal = (int)other,
                    OtherExpendituresStatus = (int)(other > 0 ? ReportIntegrityStatus.Ok : amount > 0 ? ReportIntegrityStatus.Review : ReportIntegrityStatus.NotApplicable),
                    ServicesTotal = (int)services,
                    ServicesStatus = Explained(_Status(amount, services)),
                    PeopleTotal = (int)people,
                    PeopleStatus = Explained(_Status(amount, people)),
                    OutcomesTotal = (int)outcomes,
                    OutcomesStatus = Explained(_Status(amount, outcomes)),
                    Note = note
                });
            }

            // The allotment is every work plan allocation amount for this agency in this report.
            var allotment = _context.WorkPlanAllocationAgencyAmounts.Where(w => w.AgencyId == agencyId && w.WorkPlanAllocation.ReportId == reportId).Sum(w => w.Amount);
            // Only processed requests that are not disposed count, using the processed amount,
            // else the requested amount, else 0.
            var discretionary = _context.DiscretionaryRequests.Where(d => d.AgencyId == agencyId && d.ReportId == reportId && !d.Disposed && d.Status == (int)DiscretionaryRequestStatus.Processed)
                .Sum(d => d.ProcessedAmount ?? d.Amount ?? 0);
            // Spent adds the already truncated domain amounts, so it can run up to one unit per
            // domain below the decimal total.
            var spent = model.Domains.Sum(d => d.Amount);
            var funds = allotment + discretionary;
            // With funds 10000 and spent 9700, PercentDifference is 3. With funds 0 it is 0 when
            // nothing was spent and 100 otherwise, which avoids dividing by zero.
            model.ExpenditureReport = new ExpenditureReportViewModel
            {
                Allotment = allotment,
                Discretionary = discretionary,
                Funds = funds,
                Spent = spent,
                PercentDifference = funds == 0 ? (spent == 0 ? 0 : 100) : Math.Abs(funds - spent) * 100m / funds
            };
            var difference = model.ExpenditureReport.PercentDifference;
            // A difference of 3 gives Review, up to 2 gives Ok, and above 5 gives ExplainOrUpdate.
            // The value uses "0.##" with the invariant culture, so 9650 of 10000 shows as "96.5".
            model.OtherIndicators.Add(new OtherIndicatorViewModel
            {
                Text = "CSBG funds spent",
                Value = (funds == 0 ? 0 : spent * 100m / funds).ToString("0.##", CultureInfo.InvariantCulture),
                IsPercent = true,
                Status = (int)(difference <= 2 ? ReportIntegrityStatus.Ok : difference <= 5 ? ReportIntegrityStatus.Review : ReportIntegrityStatus.ExplainOrUpdate)
            });

            // The status groups come from the submission service for the same report and agency;
            // they also drive the per-group rows below.
            var groups = _reportSubmissionService.GetReportStatusViewModel(reportId, agencyId, null, userLoginGuid).Groups;
            // Only applicable items count. With none at all the text reads "0 of 0" and All
            // returns true, so the status is Ok.
            var items = groups.SelectMany(g => g.Items).Where(i => i.IsApplicable).ToList();
            model.OtherIndicators.Add(new OtherIndicatorViewModel
            {
                Text = "Sections complete",
                Value = $"{items.Count(i => i.IsComplete)} of {items.Count}",
                Status = (int)(items.All(i => i.IsComplete) ? ReportIntegrityStatus.Ok : ReportIntegrityStatus.UpdateRequired)
            });
            foreach (var group in groups)
            {
                // A group with no applicable items is NotApplicable. Its cells still list every
                // item, and those items show as NotApplicable.
                var applicable = group.Items.Where(i => i.IsApplicable).ToList();
                model.MiscRows.Add(new MiscRowViewModel
                {
                    Name = group.Name,
                    Value = $"{applicable.Count(i => i.IsComplete)}/{applicable.Count}",
                    Status = (int)(applicable.Count == 0 ? ReportIntegrityStatus.NotApplicable : applicable.All(i => i.IsComplete) ? ReportIntegrityStatus.Ok : ReportIntegrityStatus.UpdateRequired),
                    Cells = group.Items.Select(i =>
                    {
                        // An item is tied to a section when its link ends in "sectionId=" followed
                        // by that id. Such a cell shows how many of the agency's answers that
                        // section's questions have, and any other cell shows the item's own status
                        // text.
                        var section = sections.FirstOrDefault(s => i.Url.EndsWith("sectionId=" + s.SectionId));
                        return new MiscCellViewModel
                        {
                            LabelText = i.Linkname,
                            Value = section == null ? i.StatusText : answers.Count(a => section.Questions.Any(q => q.QuestionId == a.QuestionId)).ToString(CultureInfo.InvariantCulture),
                            Status = (int)(!i.IsApplicable ? ReportIntegrityStatus.NotApplicable : i.IsComplete ? ReportIntegrityStatus.Ok : ReportIntegrityStatus.UpdateRequired)
                        };
                    }).ToList(),
                    SubText = applicable.All(i => i.IsComplete) ? "" : "Cells show the number of answers given in each section."
                });
            }
            return model;
        }

        /// <summary>
        /// Stores the logged-in user's agency's note on one domain of the report.
        /// </summary>
        public bool UpdateStatusReportNote(UpdateStatusReportNoteDTO updateStatusReportNote, Guid userLoginGuid)
        {
            // The note is keyed by the caller's own agency, the report and the domain name, so a
            // note can't be written for another agency.
            var user = _GetLoggedInUser(userLoginGuid);
            var note = _context.AgencyStatusReportNotes.FirstOrDefault(n => n.AgencyId == user.AgencyId && n.ReportId == updateStatusReportNote.ReportId && n.Domain == updateStatusReportNote.Domain);
            // A first save for a domain adds a new row and later saves update it, so each agency,
            // report and domain keeps one note.
            if (note == null)
                _context.AgencyStatusReportNotes.Add(note = new AgencyStatusReportNote { AgencyId = user.AgencyId, ReportId = updateStatusReportNote.ReportId, Domain = updateStatusReportNote.Domain ?? "" });
            // A null note is stored as "", which the view treats as no explanation, so clearing
            // the note brings back ExplainOrUpdate.
            note.Note = updateStatusReportNote.Note ?? "";
            _context.SaveChanges();
            return true;
        }
    }
}
