/*
 * Lets system administrators pair each question of a CARES report with a question of the report
 * named as its previous report, and exports both reports' answers side by side. The mapping view
 * and SaveCaresQuestionMapping read and replace the CaresQuestionMap rows of the CARES report's
 * questions. The download reads both reports through ReportExportContent and writes one CSV per
 * agency into a zip on a temporary file. Every public method starts with
 * _CheckSystemAdministrator, which throws for any other caller.
 */
using System.IO.Compression;
using COPOSWeb.Enums;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.Service.XmlExportService;
using COPOSWeb.Repository.ViewModel.CaresQuestionMapping;

namespace COPOSWeb.Repository.Service.CaresComparisonReportService
{
    /// <summary>
    /// The report id these members take is the CARES report's; the annual report it is compared
    /// with is its previous report. A map pairs a CARES question with an annual report question.
    /// </summary>
    public class CaresComparisonReportService : ICaresComparisonReportService
    {
        private readonly COPOSWebContext _context;

        public CaresComparisonReportService(COPOSWebContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Maps holds one entry a CARES question, with no annual report question where none is
        /// mapped yet.
        /// </summary>
        public CaresQuestionMappingViewModel GetCaresQuestionMappingViewModel(int reportId, Guid userLoginGuid)
        {
            _CheckSystemAdministrator(userLoginGuid);
            var caresReport = _context.Reports.Single(r => r.ReportId == reportId);
            // Throws when the CARES report names no previous report.
            var annualReport = _GetAnnualReport(caresReport);
            var caresQuestions = _GetQuestions(caresReport.ReportId);
            var caresQuestionIds = caresQuestions.Select(q => q.QuestionId).ToList();
            // Maps are loaded once; if a CARES question has several, the first found is shown.
            var maps = _context.CaresQuestionMaps.Where(m => caresQuestionIds.Contains(m.CaresQuestionId)).ToList();

            return new CaresQuestionMappingViewModel
            {
                CaresReportId = caresReport.ReportId,
                CaresReportName = caresReport.Name,
                CaresQuestions = caresQuestions,
                AnnualReportId = annualReport.ReportId,
                AnnualReportName = annualReport.Name,
                AnnualReportQuestions = _GetQuestions(annualReport.ReportId),
                Maps = caresQuestions.Select(q => new CaresQuestionMappingDTO
                {
                    CaresQuestionId = q.QuestionId,
                    AnnualReportQuestionId = maps.FirstOrDefault(m => m.CaresQuestionId == q.QuestionId)?.AnnualReportQuestionId
                }).ToList()
            };
        }

        /// <summary>
        /// Replaces the maps of the CARES report's questions with those given; a map without an
        /// annual report question unmaps its CARES question.
        /// </summary>
        public bool SaveCaresQuestionMapping(SaveCaresQuestionMappingDTO saveCaresQuestionMapping, Guid userLoginGuid)
        {
            _CheckSystemAdministrator(userLoginGuid);
            // The question ids come from the database, not the request, so only this report's maps
            // are removed, and maps naming another report's questions are dropped below.
            var caresQuestionIds = _context.Questions.Where(q => q.Section.Part.ReportId == saveCaresQuestionMapping.CaresReportId).Select(q => q.QuestionId).ToList();
            _context.CaresQuestionMaps.RemoveRange(_context.CaresQuestionMaps.Where(m => caresQuestionIds.Contains(m.CaresQuestionId)));
            // A null Maps list counts as empty, which removes every map of the report; the removal
            // and the additions are saved together.
            _context.CaresQuestionMaps.AddRange((saveCaresQuestionMapping.Maps ?? new List<CaresQuestionMappingDTO>())
                .Where(m => m.AnnualReportQuestionId.HasValue && caresQuestionIds.Contains(m.CaresQuestionId))
                .Select(m => new CaresQuestionMap { CaresQuestionId = m.CaresQuestionId, AnnualReportQuestionId = m.AnnualReportQuestionId.Value }));
            _context.SaveChanges();
            return true;
        }

        /// <summary>
        /// One CSV file a reporting agency of the CARES report: a row for each heading of each
        /// mapped CARES question, beside the annual report answer in the heading at the same place
        /// of the mapped question.
        /// </summary>
        public FileStream DownloadCaresComparisonReportsArchive(int reportId, Guid userLoginGuid)
        {
            _CheckSystemAdministrator(userLoginGuid);
            // ReportExportContent supplies each report's agencies, questions, headings and
            // answers.
            var cares = new ReportExportContent(_context, reportId);
            var annual = new ReportExportContent(_context, _GetAnnualReport(cares.Report).ReportId);
            var caresQuestionIds = cares.Questions.Select(q => q.QuestionId).ToList();
            var maps = _context.CaresQuestionMaps.Where(m => caresQuestionIds.Contains(m.CaresQuestionId)).ToList();

            // The zip is opened with leaveOpen true, so disposing it finishes the archive but
            // keeps the file stream open to be returned.
            var stream = XmlExportService.XmlExportService.CreateTemporaryFile();
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                foreach (Agency agency in cares.Agencies)
                {
                    // An agency absent from the annual report gets empty annual answers.
                    var annualAgency = annual.Agencies.FirstOrDefault(a => a.AgencyId == agency.AgencyId);
                    // The header row titles its columns with the two report names.
                    var lines = new List<string> { _CsvLine(cares.Report.Name + " Question", annual.Report.Name + " Question", "Heading", cares.Report.Name, annual.Report.Name) };
                    foreach (Question caresQuestion in cares.Questions)
                    {
                        var map = maps.FirstOrDefault(m => m.CaresQuestionId == caresQuestion.QuestionId);
                        var annualQuestion = map == null ? null : annual.Questions.FirstOrDefault(q => q.QuestionId == map.AnnualReportQuestionId);
                        // Unmapped questions, and maps naming a question the annual report doesn't
                        // hold, write no rows.
                        if (annualQuestion == null) continue;
                        var annualHeadings = annual.GetHeadings(annualQuestion).ToList();
                        // Headings pair by position: the first CARES heading with the first annual
                        // one. With three CARES headings and two annual ones, the third row has an
                        // empty annual answer; extra annual headings are left out.
                        int index = 0;
                        foreach (Heading heading in cares.GetHeadings(caresQuestion))
                        {
                            var annualHeading = annualHeadings.ElementAtOrDefault(index++);
                            string annualAnswer = annualHeading == null || annualAgency == null ? "" : annual.GetAnswer(annualAgency, annualQuestion, annualHeading);
                            lines.Add(_CsvLine(caresQuestion.Qtext, annualQuestion.Qtext, heading.Htext, cares.GetAnswer(agency, caresQuestion, heading), annualAnswer));
                        }
                    }
                    // Splitting on invalid file name characters and joining the pieces drops them,
                    // so "12_A/B.csv" becomes "12_AB.csv"; the leading agency id keeps names
                    // distinct.
                    string filename = string.Concat($"{agency.AgencyId}_{agency.AgencyName}.csv".Split(Path.GetInvalidFileNameChars()));
                    // The using declaration closes the entry at the end of each agency, which
                    // ZipArchive in Create mode needs before the next CreateEntry.
                    using var writer = new StreamWriter(zip.CreateEntry(filename).Open());
                    lines.ForEach(writer.WriteLine);
                }
            }
            // Rewound so the caller reads the archive from its start.
            stream.Position = 0;
            return stream;
        }

        private Report _GetAnnualReport(Report caresReport)
        {
            if (caresReport.PreviousReportId == null) throw new Exception("The report has no previous report to compare with");
            return _context.Reports.Single(r => r.ReportId == caresReport.PreviousReportId);
        }

        private List<QuestionDTO> _GetQuestions(int reportId)
        {
            // Questions come in part, section and question order, as the report shows them.
            return _context.Questions.Where(q => q.Section.Part.ReportId == reportId)
                .OrderBy(q => q.Section.Part.LinkOrder).ThenBy(q => q.Section.Sorder).ThenBy(q => q.Qorder)
                .Select(q => new QuestionDTO
                {
                    QuestionId = q.QuestionId,
                    SectionId = q.SectionId ?? 0,
                    Qtext = q.Qtext,
                    Qorder = q.Qorder,
                    HelpText = q.HelpText,
                    OtherColumn = q.OtherColumn == true,
                    ShortQuestionText = q.ShortQuestionText,
                    XmltagName = q.XmltagName,
                    SpecialXml = q.SpecialXml == true,
                    RequiresLivingWageDefinition = q.RequiresLivingWageDefinition == true
                })
                .ToList();
        }

        private static string _CsvLine(params string[] values)
        {
            // Each value is quoted with inner quotes doubled and null written empty: a"b becomes
            // "a""b".
            return string.Join(",", values.Select(v => "\"" + (v ?? "").Replace("\"", "\"\"") + "\""));
        }

        private void _CheckSystemAdministrator(Guid userLoginGuid)
        {
            var loggedInUser = new User(_context).GetUserFromLoginGuid(userLoginGuid);
            if (loggedInUser == null) throw new Exception("User Not Found");
            if (loggedInUser.UserTypeId != (int)UserTypeEnum.SystemAdministrator) throw new Exception("Invalid Permissions");
        }
    }
}
