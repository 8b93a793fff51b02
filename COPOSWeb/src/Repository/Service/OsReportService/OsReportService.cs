/*
 * Reads and changes one agency's answers to the organizational standards, and builds the view
 * models of the standard, history and transaction-log pages from them. Each public method first
 * resolves the caller from the login guid through _GetUser, then picks the agency through
 * _GetAgency. Reads are built by _GetStandardViewModel from an _AgencyData snapshot loaded without
 * tracking. Writes change tracked entities, add an OsTransLog row for each change through _Log,
 * and are committed with SaveChanges. In SaveStandard the order matters: the answer, approval,
 * documentation types, documents and notes are saved first, then HasDocumentation is recomputed
 * from the database, and only then are the day's history row and the returned view model built.
 */
using System.Globalization;
using COPOSWeb.Enums;
using COPOSWeb.ExtensionMethods;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.OsDocument;
using COPOSWeb.Repository.ViewModel.OsReport;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository.Service.OsReportService
{
    /// <summary>
    /// An agency's organizational standards: the answers (met, date of compliance, documentation
    /// types, documents, notes) that the agency keeps, the approval by its executive director, the
    /// administrator's feedback, the history (a row a standard a day of change) and the transaction
    /// log, where each change is written as an OSTransactionType. An agency is private or public by
    /// its organization type and answers the standards of its kind. The printed reports are in
    /// OsReportService.Printed.cs.
    /// </summary>
    public partial class OsReportService : IOsReportService
    {
        /// <summary>
        /// Upper bound on a document reference's length. _SaveDocuments cuts longer text to it, so
        /// a 250-character reference is stored as its first 200 characters. The same value is
        /// handed to the view model so the page can show the limit.
        /// </summary>
        private const int _DocumentReferenceMaxLength = 200;
        private static readonly List<int> _OsAlertTimeFrameMonths = new() { 1, 2, 3, 6 };

        /// <summary>
        /// The one context shared by every query and write in this class. Tracked changes pile up
        /// on it until a SaveChanges call commits all of them together.
        /// </summary>
        private readonly COPOSWebContext _context;

        public OsReportService(COPOSWebContext context)
        {
            _context = context;
        }

        public OsReportViewModel GetOsReportViewModel(int? agencyId, Guid userLoginGuid)
        {
            var user = _GetUser(userLoginGuid);
            var agency = _GetAgency(agencyId, user);
            // The filter that always returns true keeps every standard of the agency's kind that
            // the user may see.
            var goals = _GetGoalViewModels(agency, user, s => true);
            var standards = goals.SelectMany(g => g.Categories).SelectMany(c => c.Standards).ToList();
            // Only documents of this agency that are not disposed and are not admin uploads are
            // offered. A null IsAdminUpload counts as not an admin upload. ReferenceText is empty
            // because these documents are not yet tied to a standard.
            var documents = _context.OsDocuments.Where(d => d.AgencyId == agency.AgencyId && !d.Disposed && d.IsAdminUpload != true).ToList()
                .Select(d => new StandardDocumentViewModel { DocumentId = d.DocumentId, Filename = d.Filename, Uploaded = d.UploadDate, DocumentTypeId = d.DocumentTypeId, ReferenceText = "" }).ToList();
            // StandardsMet counts the compliance view's met flag, not the raw met answer, so a
            // standard marked met but awaiting approval is not counted.
            return new OsReportViewModel
            {
                StandardsMet = standards.Count(s => s.StandardIsMet),
                TotalStandards = standards.Count,
                Goals = goals,
                AvailableDocuments = documents.OrderBy(d => d.Filename).ToList(),
                AvailableDocumentsByDate = documents.OrderByDescending(d => d.Uploaded).ToList(),
                DocumentTypes = _context.OsDocumentTypes.OrderBy(t => t.Text).Select(t => new DocumentTypeViewModel { Id = t.Id, Text = t.Text }).ToList()
            };
        }

        /// <summary>
        /// Applies each change the DTO asks for, logging each one; the met answer is always given,
        /// the date when not null (empty clears it). A change of the met answer or of the date
        /// withdraws an approval. Nothing changes without write access to the category.
        /// </summary>
        public StandardViewModel SaveStandard(SaveStandardDTO saveStandard, Guid userLoginGuid)
        {
            // An unknown login throws here, before anything is read or written.
            var user = _GetUser(userLoginGuid);
            var agency = _GetAgency(saveStandard.AgencyId, user);
            var standard = _context.OsStandards.Include(s => s.Category).Single(s => s.StandardId == saveStandard.StandardId);
            // Without write access the request is dropped silently: the current state is returned
            // and nothing is logged or saved.
            if (_IsReadonly(standard, user))
                return _GetStandardViewModel(standard, agency, user);

            // A missing answer row is created and tracked here. It is only written once
            // SaveChanges runs later in this method, or earlier if _Unapprove adds an alert.
            var answer = _GetOrAddAnswer(agency.AgencyId, standard.StandardId);
            string dateError = null;
            // The met change is logged before _Unapprove, so the log shows the change first and
            // the withdrawn approval after it.
            if (answer.MetStatus != saveStandard.MetAnswer)
            {
                answer.MetStatus = saveStandard.MetAnswer;
                _Log(standard, agency, user, OSTransactionType.MetStatusChange, saveStandard.MetAnswer ? "Met" : "Not Met");
                _Unapprove(answer, standard, agency, user);
            }
            DateTime? date = null;
            // Null, empty and whitespace all skip parsing and leave date null. Only null is later
            // treated as "leave the date alone".
            if (!string.IsNullOrWhiteSpace(saveStandard.DateOfComplianceAnswer))
            {
                // Parsing uses the invariant culture and keeps only the date part. The future
                // check compares against the server's local today.
                if (!DateTime.TryParse(saveStandard.DateOfComplianceAnswer, CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsed))
                    dateError = "The date of compliance is not a valid date.";
                else if (parsed.Date > DateTime.Today)
                    dateError = "The date of compliance cannot be in the future.";
                else
                    date = parsed.Date;
            }
            // There are three cases. A null input changes nothing. An empty input clears a stored
            // date. An invalid or future input leaves the stored date untouched and only fills
            // dateError, which the caller gets back on the model.
            if (saveStandard.DateOfComplianceAnswer != null && dateError == null && answer.DateOfCompliance != date)
            {
                answer.DateOfCompliance = date;
                // The log value is the new date as MM/dd/yyyy, or an empty string when the date
                // was cleared.
                _Log(standard, agency, user, OSTransactionType.DateOfComplianceChange, date?.ToString("MM/dd/yyyy") ?? "");
                _Unapprove(answer, standard, agency, user);
            }

            // The request toggles the approval. An approved answer is unapproved; otherwise it is
            // approved only if it is marked met and initials were given. If an earlier step in
            // this request already withdrew the approval, this sees it as unapproved and may
            // approve it again.
            if (saveStandard.ApproveOrUnapproveStandard && _CanApprove(user))
            {
                if (answer.Approved)
                    _Unapprove(answer, standard, agency, user);
                else if (answer.MetStatus == true && !string.IsNullOrWhiteSpace(saveStandard.ApprovalInitials))
                {
                    answer.Approved = true;
                    // Initials are compared after trimming, so the initials-change entry is logged
                    // only when they really differ. The approval itself is logged either way.
                    if (answer.ApprovalInitials != saveStandard.ApprovalInitials.Trim())
                    {
                        answer.ApprovalInitials = saveStandard.ApprovalInitials.Trim();
                        _Log(standard, agency, user, OSTransactionType.ExecutiveDirectorInitialsChange, answer.ApprovalInitials);
                    }
                    _Log(standard, agency, user, OSTransactionType.ApproveStandard, answer.ApprovalInitials);
                    // Approving closes the open administrator-side alerts for this standard, such
                    // as those raised by SubmitStandardToExecutiveDirector.
                    _WorkAlerts(agency.AgencyId, standard.StandardId, AlertType.MelbenexOsAlert);
                }
            }

            // A null list leaves the chosen documentation types as they are. An empty list removes
            // them all. Otherwise the rows are replaced wholesale, and Distinct prevents duplicate
            // rows for a repeated id.
            if (saveStandard.SelectedDocumentationTypeIds != null)
            {
                _context.OsStandardDocumentationTypeAnswers.RemoveRange(_context.OsStandardDocumentationTypeAnswers.Where(a => a.AgencyId == agency.AgencyId && a.StandardId == standard.StandardId));
                _context.OsStandardDocumentationTypeAnswers.AddRange(saveStandard.SelectedDocumentationTypeIds.Distinct()
                    .Select(id => new OsStandardDocumentationTypeAnswer { AgencyId = agency.AgencyId, StandardId = standard.StandardId, DocumentationTypeId = id }));
            }

            _SaveDocuments(saveStandard, standard, agency, user);
            _SaveNotes(saveStandard, standard, agency, user);
            // This first save is needed because _GetDocumentationValidity queries the database,
            // not the tracked changes. Without it the new documentation types would not count.
            _context.SaveChanges();

            answer.HasDocumentation = _GetDocumentationValidity(standard.StandardId, agency.AgencyId).Valid;
            // The second save stores HasDocumentation, so that the compliance view read by
            // _WriteHistory sees it.
            _context.SaveChanges();
            _WriteHistory(agency.AgencyId, standard.StandardId);
            // The model is built from a fresh untracked snapshot taken after both saves, so it
            // shows the stored state. The date error, if any, is then attached to it.
            var model = _GetStandardViewModel(standard, agency, user);
            model.DateOfComplianceErrorMessage = dateError;
            return model;
        }

        /// <summary>
        /// The administrator's feedback reaches the agency as an alert that opens the standard.
        /// </summary>
        public StandardViewModel SendStandardFeedback(SendStandardFeedbackDTO sendStandardFeedback, Guid userLoginGuid)
        {
            var user = _GetUser(userLoginGuid);
            // The caller's type is checked before the agency or standard is looked up.
            if (!user.IsUserType(UserTypeEnum.SystemAdministrator))
                throw new UnauthorizedAccessException("Only an administrator sends feedback on a standard.");
            var agency = _GetAgency(sendStandardFeedback.AgencyId, user);
            var standard = _context.OsStandards.Include(s => s.Category).Single(s => s.StandardId == sendStandardFeedback.StandardId);
            // A null feedback text becomes an empty description, while the alert title still names
            // the standard.
            _AddAlert(agency.AgencyId, standard, AlertType.AgencyOsAlert, $"Standard {standard.ShortText} Feedback", sendStandardFeedback.Text ?? "");
            // Sending feedback also closes the pending approval alerts of this standard. The new
            // agency alert and those closures are saved together.
            _WorkAlerts(agency.AgencyId, standard.StandardId, AlertType.MelbenexOsAlert);
            _context.SaveChanges();
            var model = _GetStandardViewModel(standard, agency, user);
            model.ShowReviewSentSuccess = true;
            return model;
        }

        public OsHistoryViewModel GetOsHistoryViewModel(int? agencyId, DateTime? selectedDate, Guid userLoginGuid)
        {
            var user = _GetUser(userLoginGuid);
            var agency = _GetAgency(agencyId, user);
            // All history rows of the agency are loaded into memory, because the day list and the
            // 24-month counts both need them.
            var histories = _context.OsHistories.Where(h => h.AgencyId == agency.AgencyId).ToList();
            var allDates = histories.Select(h => h.Hdate.Date).Distinct().OrderByDescending(d => d).ToList();
            // Up to six distinct days are shown, newest first, no later than the chosen day. With
            // days D1 newer than D2 and so on through D9, choosing D3 shows D3 to D8. With no
            // choice the newest six are shown.
            var shownDates = allDates.Where(d => selectedDate == null || d <= selectedDate.Value.Date).Take(6).ToList();
            var goals = _GetGoalViewModels(agency, user, s => true);
            var since = DateTime.Today.AddMonths(-24);
            foreach (var standard in goals.SelectMany(g => g.Categories).SelectMany(c => c.Standards))
            {
                var own = histories.Where(h => h.StandardId == standard.StandardId).ToList();
                // This replaces the histories _GetStandardViewModel filled in, keeping only rows
                // on the shown days.
                standard.Histories = own.Where(h => shownDates.Contains(h.Hdate.Date)).OrderByDescending(h => h.Hdate).Select(GetStandardHistoryViewmodel).ToList();
                // Each history row is one day the standard changed. A row counts as met only when
                // it is both met and approved; every other row in the window, including those
                // awaiting approval, counts as not met. Three rows with two approved give 2 and 1.
                standard.MetPast24Months = own.Count(h => h.Hdate >= since && h.MetStatus && h.Approved);
                standard.NotMetPast24Months = own.Count(h => h.Hdate >= since && !(h.MetStatus && h.Approved));
            }
            var standards = goals.SelectMany(g => g.Categories).SelectMany(c => c.Standards).ToList();
            return new OsHistoryViewModel
            {
                AllHistoryDates = allDates,
                HistoryDates = shownDates,
                Goals = goals,
                AgencyName = agency.AgencyName,
                TotalMetPast24Months = standards.Sum(s => s.MetPast24Months),
                TotalNotMetPast24Months = standards.Sum(s => s.NotMetPast24Months),
                TotalStatusesPast24Months = standards.Sum(s => s.MetPast24Months + s.NotMetPast24Months),
                Past24MonthsCellHeader = $"{since:MM/yyyy} - {DateTime.Today:MM/yyyy}",
                OsHistoryReportFileName = $"{agency.ShortText} Organizational Standards History.pdf"
            };
        }

        public OsTransactionLogViewModel GetOsTransactionLogViewModel(int? agencyId, int? standardId, Guid userLoginGuid)
        {
            var user = _GetUser(userLoginGuid);
            var agency = _GetAgency(agencyId, user);
            // A null standardId lists the whole agency's log. Entries are newest first, and Id
            // breaks ties between entries with the same timestamp.
            var logs = _context.OsTransLogs.Include(l => l.TransType).Include(l => l.User)
                .Where(l => l.AgencyId == agency.AgencyId && (standardId == null || l.StandardId == standardId))
                .OrderByDescending(l => l.Date).ThenByDescending(l => l.Id).ToList();
            return new OsTransactionLogViewModel
            {
                Standards = _context.OsStandards.Include(s => s.Category).OrderBy(s => s.Category.CategoryOrder).ThenBy(s => s.StandardOrder).ToList()
                    .Select(s => new StandardViewModel { StandardId = s.StandardId, StandardShortText = s.ShortText, StandardText = s.Text, CategoryOrder = s.Category.CategoryOrder, StandardOrder = s.StandardOrder, AgencyId = agency.AgencyId }).ToList(),
                Transactions = logs.Select(l => new OsTransactionViewModel { StandardId = l.StandardId, Transaction = l.TransType.Type, Date = l.Date, UserFullName = l.User?.GetFullName() ?? "", Value = l.Value }).ToList()
            };
        }

        /// <summary>
        /// The months before a standard expires at which the agency is alerted; the agency is the
        /// user's own.
        /// </summary>
        public StandardViewModel UpdateOsAlertTimeFrame(UpdateOsAlertTimeFrameDTO updateOsAlertTimeFrame, Guid userLoginGuid)
        {
            var user = _GetUser(userLoginGuid);
            // A null agency id makes _GetAgency fall back to the user's own agency, whatever the
            // user's type.
            var agency = _GetAgency(null, user);
            var standard = _context.OsStandards.Include(s => s.Category).Single(s => s.StandardId == updateOsAlertTimeFrame.StandardId);
            // Without write access nothing changes, and the current model is returned.
            if (!_IsReadonly(standard, user))
            {
                _context.OsAlertTimeFrames.RemoveRange(_context.OsAlertTimeFrames.Where(t => t.AgencyId == agency.AgencyId && t.StandardId == standard.StandardId));
                // A null Months clears every time frame of the standard. Repeated months are
                // stored once.
                _context.OsAlertTimeFrames.AddRange((updateOsAlertTimeFrame.Months ?? Array.Empty<int>()).Distinct()
                    .Select(m => new OsAlertTimeFrame { AgencyId = agency.AgencyId, StandardId = standard.StandardId, NumMonths = m }));
                _context.SaveChanges();
            }
            return _GetStandardViewModel(standard, agency, user);
        }

        /// <summary>
        /// A standard marked met goes to the executive director (and the administrators) for
        /// approval as an alert that opens it.
        /// </summary>
        public void SubmitStandardToExecutiveDirector(int? agencyId, int standardId, Guid userLoginGuid)
        {
            var user = _GetUser(userLoginGuid);
            var agency = _GetAgency(agencyId, user);
            var standard = _context.OsStandards.Include(s => s.Category).Single(s => s.StandardId == standardId);
            // There is at most one answer per agency and standard. It may be missing.
            var answer = _context.OsAnswers.SingleOrDefault(a => a.AgencyId == agency.AgencyId && a.StandardId == standardId);
            // A missing answer makes answer?.MetStatus null, which is not true, so it throws.
            // Short-circuiting keeps answer.Approved from being read on a null answer.
            if (_IsReadonly(standard, user) || answer?.MetStatus != true || answer.Approved)
                throw new InvalidOperationException("Only a standard marked met and not yet approved can be submitted.");
            // Earlier pending alerts are closed before the new one is added, so one open approval
            // alert remains for the standard.
            _WorkAlerts(agency.AgencyId, standardId, AlertType.MelbenexOsAlert);
            _AddAlert(agency.AgencyId, standard, AlertType.MelbenexOsAlert, $"Standard {standard.ShortText} Awaiting Approval",
                $"{user.GetFullName()} of {agency.AgencyName} marked standard {standard.ShortText} met and submitted it for approval.");
            _context.SaveChanges();
        }

        public StandardHistoryViewModel GetStandardHistoryViewmodel(OsHistory history)
        {
            return new StandardHistoryViewModel
            {
                HistoryDate = history.Hdate,
                Required = history.Required ?? true,
                StandardIsMet = history.MetStatus && history.Approved,
                AwaitingApproval = history.MetStatus && !history.Approved
            };
        }

        /// <summary>
        /// False when the agency already has an open alert for the unapproved standard.
        /// </summary>
        public bool AddAgencyOsAlertForUnapprovedStandard(int agencyId, OsStandard standard)
        {
            // An alert is open unless Worked or Hidden is true, so null flags count as open.
            if (_context.Alerts.Any(a => a.AgencyId == agencyId && a.StandardId == standard.StandardId && a.AlertType == (int)AlertType.AgencyOsAlert && a.Worked != true && a.Hidden != true))
                return false;
            _AddAlert(agencyId, standard, AlertType.AgencyOsAlert, $"Standard {standard.ShortText} Not Approved",
                $"Standard {standard.ShortText} is no longer approved; review it and submit it again.");
            // This save commits every pending tracked change on the context. Called from
            // _Unapprove during SaveStandard, it also writes that request's earlier changes at
            // this point.
            _context.SaveChanges();
            return true;
        }

        private void _Unapprove(OsAnswer answer, OsStandard standard, Agency agency, User user)
        {
            // An answer that is not approved is left alone, so no unapprove entry or alert is
            // raised.
            if (!answer.Approved)
                return;
            answer.Approved = false;
            // Clearing the initials means the next approval logs an initials change even if the
            // same person approves again.
            answer.ApprovalInitials = "";
            _Log(standard, agency, user, OSTransactionType.UnapproveStandard, "");
            AddAgencyOsAlertForUnapprovedStandard(agency.AgencyId, standard);
        }

        private void _SaveDocuments(SaveStandardDTO saveStandard, OsStandard standard, Agency agency, User user)
        {
            // A document of another agency, or an unknown id, gives null and is ignored.
            var document = saveStandard.AddDocumentId == null ? null : _context.OsDocuments.SingleOrDefault(d => d.DocumentId == saveStandard.AddDocumentId && d.AgencyId == agency.AgencyId);
            // An already linked document is not linked twice, and nothing is logged for it.
            if (document != null && !_context.OsStandardDocuments.Any(s => s.StandardId == standard.StandardId && s.DocumentId == document.DocumentId))
            {
                _context.OsStandardDocuments.Add(new OsStandardDocument { StandardId = standard.StandardId, DocumentId = document.DocumentId, DocumentReference = "" });
                // Linking marks the document as assigned.
                document.Status = (int)OsDocumentStatus.Assigned;
                _Log(standard, agency, user, OSTransactionType.AddDocument, document.Filename);
            }
            // The link must belong to this standard, and its document to this agency; otherwise
            // nothing is removed.
            var removed = _GetStandardDocument(standard.StandardId, saveStandard.RemoveDocumentId, agency.AgencyId);
            if (removed != null)
            {
                _context.OsStandardDocuments.Remove(removed);
                _Log(standard, agency, user, OSTransactionType.RemoveDocument, removed.Document.Filename);
            }
            // A reference update is logged each time it is asked for, even when the text is
            // unchanged.
            var reference = _GetStandardDocument(standard.StandardId, saveStandard.UpdateDocumentReference?.DocumentId, agency.AgencyId);
            if (reference != null)
            {
                string text = saveStandard.UpdateDocumentReference.ReferenceText ?? "";
                // A null reference becomes empty. Longer text is cut to
                // _DocumentReferenceMaxLength before it is stored and logged.
                reference.DocumentReference = text.Length > _DocumentReferenceMaxLength ? text.Substring(0, _DocumentReferenceMaxLength) : text;
                _Log(standard, agency, user, OSTransactionType.UpdateDocumentReference, reference.Document.Filename + ": " + reference.DocumentReference);
            }
        }

        private OsStandardDocument _GetStandardDocument(int standardId, int? documentId, int agencyId)
        {
            if (documentId == null)
                return null;
            // Including Document lets callers log its filename, and the agency check keeps one
            // agency from touching another's links.
            return _context.OsStandardDocuments.Include(s => s.Document).SingleOrDefault(s => s.StandardId == standardId && s.DocumentId == documentId && s.Document.AgencyId == agencyId);
        }

        private void _SaveNotes(SaveStandardDTO saveStandard, OsStandard standard, Agency agency, User user)
        {
            // A blank note is ignored. A note is stored and logged trimmed.
            if (!string.IsNullOrWhiteSpace(saveStandard.AddNote))
            {
                _context.OsNotes.Add(new OsNote { AgencyId = agency.AgencyId, StandardId = standard.StandardId, UserId = user.UserId, NoteText = saveStandard.AddNote.Trim(), DateEntered = DateTime.Now });
                _Log(standard, agency, user, OSTransactionType.AddNote, saveStandard.AddNote.Trim());
            }
            // A null DeleteNoteId matches no note. Agency and standard must match too, so a note
            // of another standard is never deleted.
            var deleted = _context.OsNotes.SingleOrDefault(n => n.NoteId == saveStandard.DeleteNoteId && n.AgencyId == agency.AgencyId && n.StandardId == standard.StandardId);
            if (deleted != null)
            {
                _context.OsNotes.Remove(deleted);
                _Log(standard, agency, user, OSTransactionType.DeleteNote, deleted.NoteText);
            }
            var updated = saveStandard.UpdateNote == null ? null : _context.OsNotes.SingleOrDefault(n => n.NoteId == saveStandard.UpdateNote.NoteId && n.AgencyId == agency.AgencyId && n.StandardId == standard.StandardId);
            // A blank replacement text is ignored rather than clearing or deleting the note.
            if (updated != null && !string.IsNullOrWhiteSpace(saveStandard.UpdateNote.NoteText))
            {
                updated.NoteText = saveStandard.UpdateNote.NoteText.Trim();
                _Log(standard, agency, user, OSTransactionType.UpdateNote, updated.NoteText);
            }
        }

        /// <summary>
        /// Keeps today's state of the standard as its history row of today.
        /// </summary>
        private void _WriteHistory(int agencyId, int standardId)
        {
            // The compliance view must hold exactly one row for the pair, or Single throws. It
            // reflects whatever SaveStandard has saved so far.
            var status = _context.VWStandardComplianceStatuses.AsNoTracking().Single(s => s.AgencyId == agencyId && s.StandardId == standardId);
            // History rows are keyed by day. Another save on the same day overwrites today's row
            // instead of adding one.
            var history = _context.OsHistories.SingleOrDefault(h => h.AgencyId == agencyId && h.StandardId == standardId && h.Hdate == DateTime.Today);
            if (history == null)
                _context.OsHistories.Add(history = new OsHistory { AgencyId = agencyId, StandardId = standardId, Hdate = DateTime.Today });
            history.DateOfCompliance = status.DateOfCompliance;
            // Null flags from the view are stored as false, and null initials as empty.
            history.HasDocumentation = status.HasDocumentation == true;
            history.ApprovalInitials = status.ApprovalInitials ?? "";
            history.MetStatus = status.MetStatus == true;
            history.Approved = status.Approved == true;
            history.NoDays = status.NoDays;
            history.Required = status.Required;
            // This saves on its own, separately from the caller's earlier saves.
            _context.SaveChanges();
        }

        private OsAnswer _GetOrAddAnswer(int agencyId, int standardId)
        {
            var answer = _context.OsAnswers.SingleOrDefault(a => a.AgencyId == agencyId && a.StandardId == standardId);
            // A new answer starts unapproved with empty initials. The caller's SaveChanges writes
            // it.
            if (answer == null)
                _context.OsAnswers.Add(answer = new OsAnswer { AgencyId = agencyId, StandardId = standardId, ApprovalInitials = "", Approved = false });
            return answer;
        }

        private void _Log(OsStandard standard, Agency agency, User user, OSTransactionType transactionType, string value)
        {
            // Only tracks the entry; it is written with the caller's next SaveChanges. The
            // timestamp is the server's local time.
            _context.OsTransLogs.Add(new OsTransLog { StandardId = standard.StandardId, AgencyId = agency.AgencyId, UserId = user.UserId, TransTypeId = (int)transactionType, Date = DateTime.Now, Value = value });
        }

        private void _AddAlert(int agencyId, OsStandard standard, AlertType alertType, string alertText, string description)
        {
            // Every alert made here starts open and visible, is not a program specialist alert,
            // and carries the CSBG work type.
            _context.Alerts.Add(new Alert
            {
                AgencyId = agencyId,
                StandardId = standard.StandardId,
                AlertType = (int)alertType,
                AlertText = alertText,
                Description = description,
                CreatedDate = DateTime.Now,
                Worked = false,
                Hidden = false,
                IsProgramSpecialistAlert = false,
                WorkTypeId = (int)WorkTypeEnum.CSBG
            });
        }

        private void _WorkAlerts(int agencyId, int standardId, AlertType alertType)
        {
            // Alerts with a null Worked count as open too. The changes are tracked and committed
            // by the caller.
            foreach (var alert in _context.Alerts.Where(a => a.AgencyId == agencyId && a.StandardId == standardId && a.AlertType == (int)alertType && a.Worked != true))
            {
                alert.Worked = true;
                alert.WorkedDate = DateTime.Now;
            }
        }

        private User _GetUser(Guid userLoginGuid)
        {
            // An unresolved login guid throws UnauthorizedAccessException, so callers never see a
            // null user.
            return new User(_context).GetUserFromLoginGuid(userLoginGuid) ?? throw new UnauthorizedAccessException();
        }

        /// <summary>
        /// Administrators and aggregate users choose the agency; everyone else has the own one.
        /// </summary>
        private Agency _GetAgency(int? agencyId, User user)
        {
            // For a choosing user, agencyId > 0 is false when it is null, so null or 0 falls back
            // to the own agency. An administrator asking for 7 gets 7; a plain user asking for 7
            // still gets the own one.
            bool chooses = user.IsUserType(UserTypeEnum.SystemAdministrator) || user.IsUserType(UserTypeEnum.AggregateReadonly);
            int id = chooses && agencyId > 0 ? agencyId.Value : user.AgencyId;
            // Single throws when the agency id has no row.
            return _context.Agencies.Single(a => a.AgencyId == id);
        }

        private static bool _CanApprove(User user)
        {
            // Executive directors and administrators may approve, and so may any user whose
            // approval delegation flag is true.
            return user.IsUserType(UserTypeEnum.ExecutiveDirector) || user.IsUserType(UserTypeEnum.SystemAdministrator) || user.OsApprovalDelegation.IsTrue();
        }

        private bool _IsReadonly(OsStandard standard, User user)
        {
            // Permissions are loaded on each call. Anything short of write access, including read
            // access, counts as read-only.
            var permissions = _context.OsPermissions.Where(p => p.UserId == user.UserId).ToList();
            return standard.Category.GetUserPermissionLevel(user, permissions) != UserPermissionLevel.WriteAccess;
        }

        /// <summary>
        /// Checks the agency's chosen documentation types against each group of the standard, then
        /// the groups against each other by the standard's DocumentationGroupValidationType. A
        /// standard without groups is valid.
        /// </summary>
        private (bool Valid, List<int> InvalidTypeIds) _GetDocumentationValidity(int standardId, int agencyId)
        {
            var groups = _context.OsDocumentationTypeGroups.Include(g => g.OsDocumentationTypeGroupDocumentationTypes).Where(g => g.StandardId == standardId).ToList();
            // A standard with no groups is valid and has no invalid types.
            if (groups.Count == 0)
                return (true, new List<int>());
            var selected = _context.OsStandardDocumentationTypeAnswers.Where(a => a.AgencyId == agencyId && a.StandardId == standardId).Select(a => a.DocumentationTypeId).ToList();
            // HasSelection notes whether any type in the group was chosen. The exactly-one rule
            // needs it because a group with nothing chosen may still report no invalid types.
            var results = groups.Select(g => new { Invalid = g.GetInvalidTypesInGroup(selected), HasSelection = g.OsDocumentationTypeGroupDocumentationTypes.Any(t => selected.Contains(t.DocumentationTypeId)) }).ToList();
            // Only the first group's validation type is read. With group A fine and selected, and
            // group B reporting invalid type 5: AtLeastOneGroupTrue is valid,
            // ExactlyOneGroupWithTypesAndTrue counts one group and is valid, and the default
            // requires all groups and is invalid with [5].
            bool valid = (DocumentationGroupValidationType)groups[0].DocumentationGroupValidationType switch
            {
                DocumentationGroupValidationType.AtLeastOneGroupTrue => results.Any(r => r.Invalid.Count == 0),
                DocumentationGroupValidationType.ExactlyOneGroupWithTypesAndTrue => results.Count(r => r.HasSelection && r.Invalid.Count == 0) == 1,
                _ => results.All(r => r.Invalid.Count == 0)
            };
            // Invalid ids are returned only when the standard fails, merged across groups without
            // repeats.
            return (valid, valid ? new List<int>() : results.SelectMany(r => r.Invalid).Distinct().ToList());
        }

        /// <summary>
        /// Goals, categories and standards of the agency's kind that pass the filter, leaving out
        /// the categories a plain user has no access to.
        /// </summary>
        private List<GoalViewModel> _GetGoalViewModels(Agency agency, User user, Func<OsStandard, bool> filter)
        {
            // A standard is shown only when its Private flag matches the agency's kind.
            bool isPrivate = agency.IsPrivate;
            var permissions = _context.OsPermissions.Where(p => p.UserId == user.UserId).ToList();
            var goals = _context.OsGoals.Include(g => g.OsCategories).ThenInclude(c => c.OsStandards).OrderBy(g => g.GoalOrder).ToList();
            // One snapshot is shared by every standard on the page, so their rows are not queried
            // per standard. Documentation validity still queries once per standard.
            var data = new _AgencyData(_context, agency);
            return goals.Select(g => new GoalViewModel
            {
                GoalId = g.GoalId,
                Text = g.GoalText,
                Categories = g.OsCategories.Where(c => c.GetUserPermissionLevel(user, permissions) != UserPermissionLevel.NoAccess || user.IsUserType(UserTypeEnum.AggregateReadonly))
                    .OrderBy(c => c.CategoryOrder).Select(c => new CategoryViewModel
                    {
                        CategoryId = c.CategoryId,
                        Text = c.CategoryName,
                        ShortText = "Category " + c.CategoryOrder,
                        Standards = c.OsStandards.Where(s => s.Private == isPrivate && filter(s)).OrderBy(s => s.StandardOrder)
                            .Select(s => _GetStandardViewModel(s, agency, user, data, permissions)).ToList()
                    }).Where(c => c.Standards.Count > 0).ToList()
            }).Where(g => g.Categories.Count > 0).ToList();
        }

        private StandardViewModel _GetStandardViewModel(OsStandard standard, Agency agency, User user)
        {
            // A single standard still loads the whole agency snapshot and the user's permissions.
            var permissions = _context.OsPermissions.Where(p => p.UserId == user.UserId).ToList();
            return _GetStandardViewModel(standard, agency, user, new _AgencyData(_context, agency), permissions);
        }

        private StandardViewModel _GetStandardViewModel(OsStandard standard, Agency agency, User user, _AgencyData data, List<OsPermission> permissions)
        {
            // A missing answer leaves met, approved and documentation false and the initials
            // empty.
            var answer = data.Answers.SingleOrDefault(a => a.StandardId == standard.StandardId);
            // The compliance view must have a row for the standard, or Single throws.
            var status = data.Statuses.Single(s => s.StandardId == standard.StandardId);
            // With several modification rows, the newest is used.
            var lastModified = data.LastModified.Where(m => m.StandardId == standard.StandardId).OrderByDescending(m => m.LastModified).FirstOrDefault();
            var selected = data.SelectedDocumentationTypes.Where(a => a.StandardId == standard.StandardId).Select(a => a.DocumentationTypeId).ToList();
            var validity = _GetDocumentationValidity(standard.StandardId, agency.AgencyId);
            // This is the same rule as _IsReadonly, worked out from the permissions passed in.
            bool readOnly = standard.Category.GetUserPermissionLevel(user, permissions) != UserPermissionLevel.WriteAccess;
            return new StandardViewModel
            {
                StandardId = standard.StandardId,
                CategoryOrder = standard.Category.CategoryOrder,
                StandardOrder = standard.StandardOrder,
                AgencyId = agency.AgencyId,
                IsAnnualReportStandard = standard.AnnualReportStandard > 0,
                StandardText = standard.Text,
                FullStandardText = $"Standard {standard.ShortText}: {standard.Text}",
                StandardShortText = standard.ShortText,
                Required = standard.Required,
                StandardIsMet = status.StandardIsMet == true,
                MetAnswer = answer?.MetStatus == true,
                DateOfComplianceAnswer = answer?.DateOfCompliance,
                ApprovalInitials = answer?.ApprovalInitials ?? "",
                Approved = answer?.Approved == true,
                AwaitingApproval = status.AwaitingApproval,
                HasDocumentation = answer?.HasDocumentation == true,
                ApproveButtonEnabled = !readOnly && _CanApprove(user) && answer?.MetStatus == true,
                Expires = status.Expires == true,
                ExpirationDate = status.ExpirationDate,
                DaysUntilExpiration = status.DaysUntilExpiration,
                IsExpired = status.IsExpired,
                NoDays = standard.NoDays,
                LastModifiedBy = lastModified == null ? "" : data.Users.SingleOrDefault(u => u.UserId == lastModified.UserId)?.GetFullName() ?? "",
                LastModifiedOn = lastModified?.LastModified,
                LoggedInUserIsSystemAdmin = user.IsUserType(UserTypeEnum.SystemAdministrator),
                LoggedInUserIsExecutiveDirector = user.IsUserType(UserTypeEnum.ExecutiveDirector),
                OsApprovalDelegation = user.OsApprovalDelegation.IsTrue(),
                AgencyName = agency.AgencyName,
                AgencyHasActiveExecutiveDirector = data.Users.Any(u => u.AgencyId == agency.AgencyId && u.UserTypeId == (int)UserTypeEnum.ExecutiveDirector && u.Active == true && u.Disposed != true),
                Readonly = readOnly,
                DocumentationTypeGroups = data.Groups.Where(g => g.StandardId == standard.StandardId).OrderBy(g => g.GroupOrder).Select(g => new DocumentationTypeGroupViewModel
                {
                    DocumentationTypeGroupId = g.DocumentationTypeGroupId,
                    GroupText = g.GroupText,
                    DocumentationTypes = g.OsDocumentationTypeGroupDocumentationTypes.OrderBy(t => t.DocumentationTypeOrder).Select(t => new DocumentationTypeViewModel
                    {
                        DocumentationTypeId = t.DocumentationTypeId,
                        Text = t.DocumentationType.TypeText,
                        Selected = selected.Contains(t.DocumentationTypeId)
                    }).ToList()
                }).ToList(),
                DocumentationTypesValid = validity.Valid,
                InvalidDocumentationTypes = validity.InvalidTypeIds,
                Documents = data.Documents.Where(d => d.StandardId == standard.StandardId).OrderBy(d => d.Document.Filename).Select(d => new StandardDocumentViewModel
                {
                    StandardId = d.StandardId,
                    DocumentId = d.DocumentId,
                    Filename = d.Document.Filename,
                    ReferenceText = d.DocumentReference,
                    Uploaded = d.Document.UploadDate,
                    DocumentTypeId = d.Document.DocumentTypeId
                }).ToList(),
                DocumentReferenceMaxLength = _DocumentReferenceMaxLength,
                NotesEnabled = !readOnly,
                Notes = data.Notes.Where(n => n.StandardId == standard.StandardId).OrderByDescending(n => n.DateEntered)
                    .Select(n => new StandardNoteViewModel { StandardId = n.StandardId, NoteId = n.NoteId, Text = n.NoteText, DateEntered = n.DateEntered }).ToList(),
                HelpText = standard.HelpText,
                Histories = data.Histories.Where(h => h.StandardId == standard.StandardId).OrderByDescending(h => h.Hdate).Select(GetStandardHistoryViewmodel).ToList(),
                OsAlertTimeFrameMonths = data.AlertTimeFrames.Where(t => t.StandardId == standard.StandardId).Select(t => t.NumMonths).OrderBy(m => m).ToList()
            };
        }

        /// <summary>
        /// The rows of one agency that the standards' view models read, loaded once.
        /// </summary>
        private class _AgencyData
        {
            /// <summary>
            /// Every list holds untracked rows, so editing them changes nothing in the database.
            /// </summary>
            public List<OsAnswer> Answers;
            public List<VWStandardComplianceStatus> Statuses;
            public List<VWStandardsLastModified> LastModified;
            public List<OsStandardDocumentationTypeAnswer> SelectedDocumentationTypes;
            public List<OsDocumentationTypeGroup> Groups;
            public List<OsStandardDocument> Documents;
            public List<OsNote> Notes;
            public List<OsHistory> Histories;
            public List<OsAlertTimeFrame> AlertTimeFrames;
            public List<User> Users;

            public _AgencyData(COPOSWebContext context, Agency agency)
            {
                int id = agency.AgencyId;
                Answers = context.OsAnswers.AsNoTracking().Where(a => a.AgencyId == id).ToList();
                Statuses = context.VWStandardComplianceStatuses.AsNoTracking().Where(s => s.AgencyId == id).ToList();
                LastModified = context.VWStandardsLastModified.AsNoTracking().Where(m => m.AgencyID == id).ToList();
                SelectedDocumentationTypes = context.OsStandardDocumentationTypeAnswers.AsNoTracking().Where(a => a.AgencyId == id).ToList();
                // Documentation groups are loaded for all standards, each with its types and their
                // texts. _GetStandardViewModel picks them by StandardId.
                Groups = context.OsDocumentationTypeGroups.AsNoTracking().Include(g => g.OsDocumentationTypeGroupDocumentationTypes).ThenInclude(t => t.DocumentationType).ToList();
                // Links to disposed documents are left out. The document is included for its
                // filename, date and type.
                Documents = context.OsStandardDocuments.AsNoTracking().Include(d => d.Document).Where(d => d.Document.AgencyId == id && !d.Document.Disposed).ToList();
                Notes = context.OsNotes.AsNoTracking().Where(n => n.AgencyId == id).ToList();
                // Only the past 24 months of history are loaded, so the standard view's histories
                // cover that window.
                Histories = context.OsHistories.AsNoTracking().Where(h => h.AgencyId == id && h.Hdate >= DateTime.Today.AddMonths(-24)).ToList();
                AlertTimeFrames = context.OsAlertTimeFrames.AsNoTracking().Where(t => t.AgencyId == id).ToList();
                var userIds = LastModified.Select(m => m.UserId).ToList();
                // The snapshot takes the agency's users, used for the executive-director check,
                // plus anyone who last modified a standard, so those names resolve even when the
                // modifier belongs to another agency.
                Users = context.Users.AsNoTracking().Where(u => u.AgencyId == id || userIds.Contains(u.UserId)).ToList();
            }
        }
    }
}
