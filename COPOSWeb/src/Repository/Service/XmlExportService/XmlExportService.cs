/*
 * Builds a zip of per-agency XML files for one report, held in a temporary file that deletes
 * itself when closed. DownloadXmlExportZipFile checks that the caller is a system administrator,
 * then loads the report content, the optional question notes and the module 3 initiative rows once
 * before looping over agencies. For each agency it builds one Agency element from its question
 * cells, its section notes and its initiative elements, wraps it in an Export document and writes
 * it as one zip entry. The report's end date, through GetAgencyExportIdentifierType, picks both
 * the identifier element's name and the value used in the file name.
 */
using System.IO.Compression;
using System.Xml.Linq;
using COPOSWeb.Enums;
using COPOSWeb.Repository.Interface;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository.Service.XmlExportService
{
    /// <summary>
    /// One XML file a reporting agency, named by the export name and the agency's export
    /// identifier. Each cell of a question with an XML tag name is an element of that name with
    /// its heading's text as an attribute; with notes, the notes on a section's questions go in the
    /// section's comments tag; the agency's module 3 initiatives carry the report's indicator and
    /// strategy tags.
    /// </summary>
    public class XmlExportService : IXmlExportService
    {
        /// <summary>
        /// The one context that ReportExportContent, the notes query, InitiativeExportContent and
        /// the user check all read through.
        /// </summary>
        private readonly COPOSWebContext _context;

        /// <summary>
        /// Federal awards named an organisation by its DUNS number until 4 April 2022 and by its
        /// SAM Unique Entity ID from then on.
        /// </summary>
        private static readonly DateTime _UeiStartDate = new DateTime(2022, 4, 4);

        public XmlExportService(COPOSWebContext context)
        {
            _context = context;
        }

        /// <summary>
        /// The stream comes back at position 0 for the caller to read and dispose; disposing it
        /// deletes the temporary file.
        /// </summary>
        public FileStream DownloadXmlExportZipFile(int reportId, string exportName, bool includeNotes, Guid userLoginGuid)
        {
            // Runs first, so a user who is not found or not an administrator causes an exception
            // before any report data is read.
            _CheckSystemAdministrator(userLoginGuid);
            var content = new ReportExportContent(_context, reportId);
            var questionIds = content.Questions.Select(q => q.QuestionId).ToList();
            // Notes are ordered by Id, which fixes the order they are joined in within a section;
            // with includeNotes false the empty list means no comments tags are written.
            var notes = includeNotes ? _context.QuestionNotes.Where(n => questionIds.Contains(n.QuestionId)).OrderBy(n => n.Id).ToList() : new List<QuestionNote>();
            var initiatives = new InitiativeExportContent(_context, reportId);

            // leaveOpen is true so that disposing the archive writes the zip's central directory
            // but leaves the file open; otherwise the returned stream would be closed and its file
            // deleted.
            var stream = CreateTemporaryFile();
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                foreach (Agency agency in content.Agencies)
                {
                    // The element name is the enum member's name, DUNS or UEI, and its value the
                    // matching agency field.
                    var agencyElement = new XElement("Agency",
                        new XElement("AgencyName", agency.AgencyName),
                        new XElement(GetAgencyExportIdentifierType(content.Report).ToString(), GetAgencyExportIdentifier(content.Report, agency)));
                    foreach (Section section in content.Sections)
                    {
                        // Questions without an XML tag name are skipped; each remaining one writes
                        // one same-named element per enabled heading, told apart by the heading
                        // attribute, so three headings with one disabled cell give two elements.
                        foreach (Question question in section.Questions.OrderBy(q => q.Qorder).Where(q => !string.IsNullOrWhiteSpace(q.XmltagName)))
                            foreach (Heading heading in content.GetHeadings(question))
                                agencyElement.Add(new XElement(question.XmltagName, new XAttribute("heading", heading.Htext ?? ""), content.GetAnswer(agency, question, heading)));
                        // Keeps only this agency's non-blank notes on this section's questions; a
                        // section without a comments tag name drops them even when some exist.
                        var sectionNotes = notes.Where(n => n.AgencyId == agency.AgencyId && section.Questions.Any(q => q.QuestionId == n.QuestionId) && !string.IsNullOrWhiteSpace(n.Note)).Select(n => n.Note).ToList();
                        if (!string.IsNullOrWhiteSpace(section.CommentsXmltagName) && sectionNotes.Any())
                            agencyElement.Add(new XElement(section.CommentsXmltagName, string.Join(Environment.NewLine, sectionNotes)));
                    }
                    // Initiatives follow all the sections; an agency with no chosen initiatives
                    // adds nothing.
                    agencyElement.Add(initiatives.GetInitiativeElements(agency.AgencyId));

                    var document = new XDocument(new XElement("Export", new XAttribute("name", exportName ?? ""), new XAttribute("report", content.Report.Name ?? ""), agencyElement));
                    string identifier = GetAgencyExportIdentifier(content.Report, agency);
                    // A blank identifier falls back to the agency id, so export name "E" and
                    // agency 12 give "E_12.xml".
                    string filename = $"{exportName}_{(string.IsNullOrWhiteSpace(identifier) ? agency.AgencyId.ToString() : identifier)}.xml";
                    // Splitting on invalid file-name characters and joining the parts removes
                    // those characters, so "a/b" becomes "ab"; the entry stream is disposed at the
                    // end of each pass, before the next entry is created.
                    using var entryStream = zip.CreateEntry(string.Concat(filename.Split(Path.GetInvalidFileNameChars()))).Open();
                    document.Save(entryStream);
                }
            }
            // The archive has been disposed by now, so the file holds the whole zip and only needs
            // rewinding.
            stream.Position = 0;
            return stream;
        }

        public AgencyExportIdentifierType GetAgencyExportIdentifierType(Report report)
        {
            // Only an end date strictly before the UEI start date gives DUNS; a report ending on
            // that day or later uses UEI.
            return report.EndDate < _UeiStartDate ? AgencyExportIdentifierType.DUNS : AgencyExportIdentifierType.UEI;
        }

        public string GetAgencyExportIdentifier(Report report, Agency agency)
        {
            // The value may be null or blank; the download then names the file by agency id
            // instead.
            return GetAgencyExportIdentifierType(report) == AgencyExportIdentifierType.DUNS ? agency.Duns : agency.Uei;
        }

        /// <summary>
        /// A file that goes when the returned stream is closed.
        /// </summary>
        internal static FileStream CreateTemporaryFile()
        {
            // FileShare.None keeps other handles off the file while the stream is open.
            return new FileStream(Path.GetTempFileName(), FileMode.Create, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);
        }

        private void _CheckSystemAdministrator(Guid userLoginGuid)
        {
            var loggedInUser = new User(_context).GetUserFromLoginGuid(userLoginGuid);
            if (loggedInUser == null) throw new Exception("User Not Found");
            if (loggedInUser.UserTypeId != (int)UserTypeEnum.SystemAdministrator) throw new Exception("Invalid Permissions");
        }

        /// <summary>
        /// The report's module 3 rows: an initiative goes into the export of its agency when it
        /// chose an indicator or a strategy for the report. A chosen indicator writes its check
        /// tag ("1"), its name and its answers; a chosen strategy writes its tag ("1") and its
        /// other text.
        /// </summary>
        private class InitiativeExportContent
        {
            /// <summary>
            /// Undisposed initiatives with at least one indicator or strategy choice for the
            /// report, sorted by name so each agency's Initiative elements appear alphabetically.
            /// </summary>
            private readonly List<M3CommunityLevelInitiative> _initiatives;
            private readonly List<M3InitiativeIndicatorExport> _indicatorExports;
            private readonly List<M3StrategyExport> _strategyExports;
            private readonly List<M3CommunityIndicator> _indicators;
            private readonly List<M3CommunityStrategy> _strategies;
            private readonly List<M3CommunityIndicatorAnswer> _answers;

            public InitiativeExportContent(COPOSWebContext context, int reportId)
            {
                _indicatorExports = context.M3InitiativeIndicatorExports.Include(e => e.Indicator).Where(e => e.ReportId == reportId).ToList();
                _strategyExports = context.M3StrategyExports.Where(e => e.ReportId == reportId).ToList();
                _indicators = context.M3CommunityIndicators.Where(i => i.ReportId == reportId).ToList();
                _strategies = context.M3CommunityStrategies.Where(s => s.ReportId == reportId).ToList();
                _answers = context.M3CommunityIndicatorAnswers.Where(a => a.ReportId == reportId).ToList();
                // Initiative ids come from the choice rows, so those must be loaded before the
                // initiatives.
                var initiativeIds = _indicators.Select(i => i.InitiativeId).Concat(_strategies.Select(s => s.InitiativeId)).Distinct().ToList();
                _initiatives = context.M3CommunityLevelInitiatives.Where(i => initiativeIds.Contains(i.Id) && i.Disposed != 1).OrderBy(i => i.InitiativeName).ToList();
            }

            /// <summary>
            /// An iterator: its body runs only when the caller's Add enumerates it, and it reads
            /// the lists loaded in the constructor.
            /// </summary>
            public IEnumerable<XElement> GetInitiativeElements(int agencyId)
            {
                foreach (var initiative in _initiatives.Where(i => i.AgencyId == agencyId))
                {
                    var element = new XElement("Initiative", new XAttribute("name", initiative.InitiativeName ?? ""));
                    var answers = _answers.Where(a => a.InitiativeId == initiative.Id).ToList();
                    // Indicator exports are written in their loaded order, then strategy exports,
                    // inside each Initiative element.
                    foreach (var export in _indicatorExports)
                    {
                        // An export whose indicator this initiative did not choose writes nothing;
                        // if several choices match, only the first is used.
                        var chosen = _indicators.FirstOrDefault(i => i.InitiativeId == initiative.Id && i.IndicatorId == export.IndicatorId);
                        if (chosen == null) continue;
                        if (!string.IsNullOrWhiteSpace(export.CheckTagName))
                            element.Add(new XElement(export.CheckTagName, "1"));
                        // The name element takes the initiative's other text when given, else the
                        // indicator's own text; the six answer elements then read this
                        // initiative's answers by indicator id, one per answer type.
                        element.Add(new XElement(export.GetNameTag(), string.IsNullOrWhiteSpace(chosen.OtherText) ? export.Indicator.IndicatorText : chosen.OtherText),
                            new XElement(export.GetTargetTag(), M3CommunityLevelInitiative.GetInitiativeAnswer(answers, export.IndicatorId, InitiativeAnswerType.Target)),
                            new XElement(export.GetResultsTag(), M3CommunityLevelInitiative.GetInitiativeAnswer(answers, export.IndicatorId, InitiativeAnswerType.ActualResult)),
                            new XElement(export.GetAccuracyTag(), M3CommunityLevelInitiative.GetInitiativeAnswer(answers, export.IndicatorId, InitiativeAnswerType.PerformanceTargetAccuracy)),
                            new XElement(export.GetBaselineTag(), M3CommunityLevelInitiative.GetInitiativeAnswer(answers, export.IndicatorId, InitiativeAnswerType.Baseline)),
                            new XElement(export.GetExpectedChangeTag(), M3CommunityLevelInitiative.GetInitiativeAnswer(answers, export.IndicatorId, InitiativeAnswerType.ExpectedChange)),
                            new XElement(export.GetActualChangeTag(), M3CommunityLevelInitiative.GetInitiativeAnswer(answers, export.IndicatorId, InitiativeAnswerType.ActualChange)));
                    }
                    foreach (var export in _strategyExports)
                    {
                        var chosen = _strategies.FirstOrDefault(s => s.InitiativeId == initiative.Id && s.StrategyId == export.StrategyId);
                        if (chosen == null) continue;
                        // A chosen strategy always writes its tag; its other text is added only
                        // when both the tag name and the text are non-blank.
                        element.Add(new XElement(export.XmltagName, "1"));
                        if (!string.IsNullOrWhiteSpace(export.OtherTextTagName) && !string.IsNullOrWhiteSpace(chosen.OtherText))
                            element.Add(new XElement(export.OtherTextTagName, chosen.OtherText));
                    }
                    yield return element;
                }
            }
        }
    }
}
