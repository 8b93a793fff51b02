/*
 * Community-level initiatives are read, edited, checked and disposed of here, each call scoped to
 * one report and to an agency the logged-in user may see. Every public entry point that takes a
 * login guid resolves the user first. It then checks the agency and, before any write, the
 * read-only rules, which weigh override status, report locks, submission and the user's permission
 * on the report's initiatives part. Reads go through GetInitiativeDTOs or straight to _ToDTOs,
 * which gathers an initiative's per-report detail, child rows and lookup texts. Auto-save writes
 * the form into the initiative row, its detail row and four child sets, then re-reads the result
 * through GetInitiativeDetailsViewModel, whose _Validate fills the error messages.
 * SaveInitiativeDetails later turns those messages into the stored Completed flag. All methods
 * share one EF Core context, so work added by one helper is committed by the caller's next
 * SaveChanges.
 */
using COPOSWeb.Enums;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.InitiativeManagement;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository.Service.InitiativeManagementService
{
    /// <summary>
    /// An initiative belongs to an agency; what it says for a report (details, domains, partners,
    /// strategies and chosen indicators) is kept per report. Auto-save stores what the form holds;
    /// save checks the stored details and marks them complete when nothing is missing.
    /// </summary>
    public class InitiativeManagementService : IInitiativeManagementService
    {
        /// <summary>
        /// These limits drive _Validate and are also copied into the view models, so the form and
        /// the server check the same numbers. OtherIndicatorMinLength is a minimum, not a maximum.
        /// </summary>
        public const int NameMaxLength = 200, ProblemMaxLength = 2000, GoalMaxLength = 2000, OtherCommunityMaxLength = 200, DurationNarrativeMaxLength = 2000,
            PartnerNarrativeMaxLength = 2000, ImpactMaxLength = 2000, LessonMaxLength = 2000, OtherIndicatorMinLength = 5;

        /// <summary>
        /// Shared by every method. Entities added or changed through it, such as a detail row from
        /// _AddDetail, stay pending until some later SaveChanges on it.
        /// </summary>
        private readonly COPOSWebContext _context;

        public InitiativeManagementService(COPOSWebContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Any lookup that yields null becomes a plain Exception, so callers never carry on with a
        /// missing user.
        /// </summary>
        private User _GetLoggedInUser(Guid userLoginGuid)
        {
            // The User helper is built over the same context the service uses.
            var loggedInUser = new User(_context).GetUserFromLoginGuid(userLoginGuid);
            if (loggedInUser == null) throw new Exception("User Not Found");
            return loggedInUser;
        }

        /// <summary>
        /// System administrators and aggregate readers choose the agency (their own when none is
        /// given); everyone else sees only their own agency.
        /// </summary>
        private static int _GetAgencyId(User user, int? agencyId)
        {
            // Null or 0 means "my own agency": a user of agency 12 passing 0 gets 12. Passing your
            // own agency id always succeeds, whatever the user type.
            if (agencyId == null || agencyId == 0) return user.AgencyId;
            // A plain user of agency 12 asking for agency 7 throws here. Callers such as
            // GetInitiativeDetailsViewModel rely on this throw alone and ignore the returned id.
            if (agencyId != user.AgencyId && !user.IsUserType(UserTypeEnum.SystemAdministrator) && !user.IsUserType(UserTypeEnum.AggregateReadonly))
                throw new Exception("Invalid Permissions");
            return agencyId.Value;
        }

        private (bool Active, bool Pending) _GetOverrideStatus(int agencyId, int reportId)
        {
            // An agency can hold several override rows for one report, so all their statuses are
            // read and then tested for membership.
            var statuses = _context.Overrides.Where(o => o.AgencyId == agencyId && o.ReportId == reportId).Select(o => o.Status).ToList();
            // Both flags can be true at once when an active and a pending override both exist.
            // InitiativesReadonly then stays read-only, because the pending check does not depend
            // on the active one.
            return (statuses.Contains((int)OverrideStatus.Active), statuses.Contains((int)OverrideStatus.PendingMelbenexReview));
        }

        /// <summary>
        /// Initiatives are reported with the annual report, so the fourth quarter's submission
        /// closes them.
        /// </summary>
        private bool _IsSubmitted(int agencyId, int reportId) =>
            _context.VWReportSubmissionDates.SingleOrDefault(v => v.AgencyId == agencyId && v.ReportId == reportId)?.GetSubmissionDate(ReportQuarter.Fourth) != null;

        /// <summary>
        /// Builds the list page: the live and disposed initiatives, the user's rights and every
        /// lookup list the form needs, all for one agency and report.
        /// </summary>
        public InitiativeManagementViewModel GetInitiativeManagementViewModel(int reportId, int? agencyId, Guid userLoginGuid)
        {
            var loggedInUser = _GetLoggedInUser(userLoginGuid);
            // Throws for an agency the user may not see, before any initiative is read.
            var agency = _GetAgencyId(loggedInUser, agencyId);
            var report = _context.Reports.Single(r => r.ReportId == reportId);
            var (active, pending) = _GetOverrideStatus(agency, reportId);
            // Override initiatives are swapped in while an override is active or still pending, so
            // the list shows the override copies rather than the rows they replace.
            var query = new GetInitiativesDTO { AgencyId = agency, ReportId = reportId, OverrideInitiatives = active || pending };
            // Must run before Disposed is set on the same query object below. Otherwise both lists
            // would hold disposed initiatives.
            var initiatives = GetInitiativeDTOs(query, loggedInUser);
            // Reusing the query keeps the agency, report and override filters identical for the
            // disposed list.
            query.Disposed = true;
            var types = _GetStrategyTypes();
            // Lookup lists are ordered by their ids. Indicators and strategies are ordered by
            // strategy type and then their own order, loaded with their strategy type and then
            // mapped in memory. ShowReportSubmittedMessage is suppressed while an override is
            // active, since the report can then be edited again.
            return new InitiativeManagementViewModel
            {
                Initiatives = initiatives,
                DisposedInitiatives = GetInitiativeDTOs(query, loggedInUser),
                LoggedInUserHasWritePermissions = GetUserModule3PermissionLevel(reportId, loggedInUser) == UserPermissionLevel.WriteAccess,
                IsReadonly = InitiativesReadonly(loggedInUser, active, pending, agency, reportId),
                LoggedInUserIsSystemAdmin = loggedInUser.IsUserType(UserTypeEnum.SystemAdministrator),
                ReportLockedForReportingToNascsp = report.LockDataForReportingToNascsp == true,
                ShowReportSubmittedMessage = !active && _IsSubmitted(agency, reportId),
                Communities = _context.M3InitiativeCommunities.OrderBy(c => c.CommunityId).Select(c => new InitiativeCommunityDTO { CommunityId = c.CommunityId, CommunityText = c.CommunityName, Other = c.Other == 1 }).ToList(),
                Domains = _context.M3InitiativeDomains.OrderBy(d => d.DomainId).Select(d => new InitiativeDomainDTO { DomainId = d.DomainId, DomainText = d.DomainName }).ToList(),
                Durations = _context.M3InitiativeDurations.OrderBy(d => d.DurationId).Select(d => new InitiativeDurationDTO { DurationId = d.DurationId, DurationText = d.DurationText }).ToList(),
                Indicators = _context.M3InitiativeIndicators.Include(i => i.StrategyTypeNavigation).OrderBy(i => i.StrategyType).ThenBy(i => i.Order).ToList().Select(_ToIndicatorDTO).ToList(),
                PartnerTypes = _context.M3InitiativePartnerTypes.OrderBy(p => p.PartnershipId).Select(p => new InitiativePartnerTypeDTO { PartnerTypeId = p.PartnershipId, PartnerTypeText = p.PartnershipType, ShortText = p.ShortText }).ToList(),
                PartnershipTypes = _context.M3InitiativePartnershipTypes.OrderBy(p => p.PartnershipTypeId).Select(p => new InitiativePartnershipTypeDTO { PartnershipTypeId = p.PartnershipTypeId, PartnershipTypeText = p.PartnershipTypeText }).ToList(),
                Progresses = _context.M3InitiativeProgresses.OrderBy(p => p.ProgressId).Select(p => new InitiativeProgressDTO { ProgressId = p.ProgressId, ProgressText = p.ProgressText }).ToList(),
                Statuses = _context.M3InitiativeStatuses.OrderBy(s => s.StatusId).Select(s => new InitiativeStatusDTO { StatusId = s.StatusId, StatusText = s.StatusText }).ToList(),
                Strategies = _context.M3InitiativeStrategies.Include(s => s.StrategyTypeNavigation).OrderBy(s => s.StrategyType).ThenBy(s => s.Order).ToList().Select(_ToStrategyDTO).ToList(),
                StrategyTypes = types.Strategy,
                IndicatorTypes = types.Indicator,
                NameMaxLength = NameMaxLength,
                ProblemMaxLength = ProblemMaxLength,
                GoalMaxLength = GoalMaxLength,
                OtherCommunityMaxLength = OtherCommunityMaxLength,
                DurationNarrativeMaxLength = DurationNarrativeMaxLength,
                PartnerNarrativeMaxLength = PartnerNarrativeMaxLength,
                ImpactMaxLength = ImpactMaxLength,
                LessonMaxLength = LessonMaxLength,
                OtherIndicatorMinLength = OtherIndicatorMinLength
            };
        }

        /// <summary>
        /// The types that have strategies and the types that have indicators, in their order.
        /// </summary>
        private (List<InitiativeStrategyTypeDTO> Strategy, List<InitiativeStrategyTypeDTO> Indicator) _GetStrategyTypes()
        {
            // A single query yields each strategy type once, in its Order, with flags telling
            // whether any strategy or indicator refers to it.
            var types = _context.M3StrategyTypes.OrderBy(t => t.Order).Select(t => new
            {
                Type = new InitiativeStrategyTypeDTO { StrategyTypeId = t.StrategyTypeId, StrategyTypeText = t.StrategyType, ShortText = t.ShortText, DomainId = t.DomainId },
                HasStrategies = t.M3InitiativeStrategies.Any(),
                HasIndicators = t.M3InitiativeIndicators.Any()
            }).ToList();
            // Both lists keep the type order. A type used by strategies and by indicators appears
            // in both, and a type used by neither appears in none.
            return (types.Where(t => t.HasStrategies).Select(t => t.Type).ToList(), types.Where(t => t.HasIndicators).Select(t => t.Type).ToList());
        }

        /// <summary>
        /// Nullable database flags become plain bools, with null read as false. Rate equal to 1
        /// marks a rate-of-change indicator. DomainId stays null unless StrategyTypeNavigation was
        /// loaded, which is why every caller includes it.
        /// </summary>
        private static InitiativeIndicatorDTO _ToIndicatorDTO(M3InitiativeIndicator i) => new InitiativeIndicatorDTO
        {
            IndicatorId = i.IndicatorId,
            IsOtherIndicator = i.IsOtherIndicator == true,
            IndicatorText = i.IndicatorText,
            ShortText = i.ShortText ?? "",
            IndicatorTypeId = i.StrategyType,
            IsRateOfChange = i.Rate == 1,
            DomainId = i.StrategyTypeNavigation?.DomainId,
            RequiresLivingWageDefinition = i.RequiresLivingWageDefinition == true
        };

        /// <summary>
        /// Mirrors _ToIndicatorDTO. OtherText is left for the caller, because only the stored
        /// per-report row holds it.
        /// </summary>
        private static InitiativeStrategyDTO _ToStrategyDTO(M3InitiativeStrategy s) => new InitiativeStrategyDTO
        {
            StrategyId = s.StrategyId,
            StrategyText = s.StrategyText,
            ShortText = s.ShortText ?? "",
            StrategyTypeId = s.StrategyType,
            IsOtherStrategy = s.IsOtherStrategy == true,
            DomainId = s.StrategyTypeNavigation?.DomainId
        };

        /// <summary>
        /// With id 0 the initiative is not stored yet: a blank one is built for the user's own
        /// agency, starting in this report and disposable. Otherwise the stored one is loaded with
        /// this report's detail. Either way the model comes back already validated.
        /// </summary>
        public InitiativeDetailsViewModel GetInitiativeDetailsViewModel(int initiativeId, int reportId, bool ignoreOverrideStatus, Guid userLoginGuid)
        {
            var loggedInUser = _GetLoggedInUser(userLoginGuid);
            var report = _context.Reports.Single(r => r.ReportId == reportId);
            InitiativeDTO initiative;
            if (initiativeId == 0)
            {
                // A new initiative always belongs to the logged-in user's agency, matching what
                // AutoSaveInitiativeDetails creates for id 0.
                var agency = _context.Agencies.Single(a => a.AgencyId == loggedInUser.AgencyId);
                initiative = new InitiativeDTO
                {
                    AgencyId = agency.AgencyId, AgencyName = agency.AgencyName, ReportId = reportId, ReportName = report.Name, StartingReportId = reportId, CanBeDisposed = true,
                    InitiativeName = "", Problem = "", Goal = "", Impact = "", Lesson = "", Domains = [], Partners = [], Indicators = [], Strategies = []
                };
            }
            else
            {
                var entity = _context.M3CommunityLevelInitiatives.Single(i => i.Id == initiativeId);
                // Called only for its permission throw; the returned agency id is not needed.
                _GetAgencyId(loggedInUser, entity.AgencyId);
                initiative = _ToDTOs([entity], report).Single();
            }
            initiative.LoggedInUserName = loggedInUser.GetFullName();
            // Ignoring override status treats the report as having no override, so locks and
            // submission alone decide whether it is read-only.
            var (active, pending) = ignoreOverrideStatus ? (false, false) : _GetOverrideStatus(initiative.AgencyId, reportId);
            var types = _GetStrategyTypes();
            // A report without a work type falls back to CSBG for the agency's short name.
            var shortName = _context.Agencies.Single(a => a.AgencyId == initiative.AgencyId).GetShortName(report.WorkTypeId ?? (int)WorkTypeEnum.CSBG);
            // Disposed initiatives are always read-only here, whatever the user's rights.
            var model = new InitiativeDetailsViewModel
            {
                Initiative = initiative,
                IsReadonly = initiative.Disposed || InitiativesReadonly(loggedInUser, active, pending, initiative.AgencyId, reportId),
                SaveLabelText = initiativeId == 0 ? "Create Initiative" : "Save Initiative",
                IndicatorTypes = types.Indicator,
                StrategyTypes = types.Strategy,
                Filename = $"{shortName} {report.Name} {initiative.InitiativeName}".Trim() + ".pdf"
            };
            // Run last, so the messages reflect the initiative exactly as loaded or as blanked
            // above.
            _Validate(model);
            return model;
        }

        /// <summary>
        /// One message per field that is missing or too long; DetailsValid when there is none.
        /// </summary>
        private static void _Validate(InitiativeDetailsViewModel model)
        {
            // Every message is set, either to text or to "", so a message from an earlier run
            // never lingers.
            var i = model.Initiative;
            // Whitespace-only counts as missing, and the length is taken untrimmed. A
            // 2001-character problem gives "The problem can be at most 2000 characters."
            string Text(string? value, int maxLength, string name) =>
                string.IsNullOrWhiteSpace(value) ? $"Enter the {name}." : value.Length > maxLength ? $"The {name} can be at most {maxLength} characters." : "";
            // Only null is an error: answering false is a valid answer.
            model.IncludesCsbgFundsErrorMessage = i.IncludesCsbgFunds == null ? "Tell whether the initiative includes CSBG funds." : "";
            model.IncludesCaresFundsErrorMessage = i.IncludesCaresFunds == null ? "Tell whether the initiative includes CARES funds." : "";
            model.InitiativeNameErrorMessage = Text(i.InitiativeName, NameMaxLength, "initiative name");
            model.StartDateErrorMessage = i.StartDate == null ? "Enter the start date." : "";
            model.ProblemErrorMessage = Text(i.Problem, ProblemMaxLength, "problem");
            model.GoalErrorMessage = Text(i.Goal, GoalMaxLength, "goal");
            model.DomainsErrorMessage = i.Domains.Count == 0 ? "Choose at least one domain." : "";
            // First at least one ultimate outcome must be chosen. Then each chosen "other"
            // indicator needs at least five characters after trimming: "  abc " trims to 3 and
            // fails. Indicators not chosen as ultimate outcomes are never checked.
            model.UltimateIndicatorsErrorMessage = !i.Indicators.Any(x => x.SelectedAsUltimateOutcome) ? "Choose at least one ultimate outcome indicator."
                : i.Indicators.Any(x => x.SelectedAsUltimateOutcome && x.IsOtherIndicator && (x.OtherText ?? "").Trim().Length < OtherIndicatorMinLength)
                    ? $"Describe each other indicator in at least {OtherIndicatorMinLength} characters." : "";
            // A regular community needs nothing more. An "other" community also needs its text, up
            // to 200 characters.
            model.CommunityErrorMessage = i.Community == null ? "Choose the community." : i.Community.Other ? Text(i.Community.OtherText, OtherCommunityMaxLength, "community") : "";
            // The narrative is checked only once a duration is chosen, so a missing duration
            // yields one message, not two.
            model.DurationErrorMessage = i.Duration == null ? "Choose the duration." : Text(i.DurationNarrative, DurationNarrativeMaxLength, "duration narrative");
            model.PartnershipTypeErrorMessage = i.PartnershipType == null ? "Choose the partnership type." : "";
            model.PartnerNarrativeErrorMessage = Text(i.PartnerNarrative, PartnerNarrativeMaxLength, "partner narrative");
            // Each chosen "other" strategy needs some non-blank text; no length limit applies to
            // it.
            model.StrategiesErrorMessage = i.Strategies.Count == 0 ? "Choose at least one strategy."
                : i.Strategies.Any(s => s.IsOtherStrategy && string.IsNullOrWhiteSpace(s.OtherText)) ? "Describe each other strategy." : "";
            model.ProgressErrorMessage = i.Progress == null ? "Choose the progress." : "";
            model.ImpactErrorMessage = Text(i.Impact, ImpactMaxLength, "impact");
            model.StatusErrorMessage = i.Status == null ? "Choose the status." : "";
            model.LessonsErrorMessage = Text(i.Lesson, LessonMaxLength, "lessons learned");
            // Validity comes only from the list GetErrorMessages collects. A new message field has
            // to be added there too, or it will never make the details invalid.
            model.DetailsValid = GetErrorMessages(model).Count == 0;
        }

        /// <summary>
        /// The details' error messages that are set, in the form's order.
        /// </summary>
        public static List<string> GetErrorMessages(InitiativeDetailsViewModel m) => new[]
        {
            m.IncludesCsbgFundsErrorMessage, m.IncludesCaresFundsErrorMessage, m.InitiativeNameErrorMessage, m.StartDateErrorMessage, m.ProblemErrorMessage, m.GoalErrorMessage,
            m.DomainsErrorMessage, m.UltimateIndicatorsErrorMessage, m.CommunityErrorMessage, m.DurationErrorMessage, m.PartnershipTypeErrorMessage, m.PartnerNarrativeErrorMessage,
            m.StrategiesErrorMessage, m.ProgressErrorMessage, m.ImpactErrorMessage, m.StatusErrorMessage, m.LessonsErrorMessage
        }.Where(e => !string.IsNullOrEmpty(e)).ToList();

        /// <summary>
        /// Checks the details of an initiative of the report for their messages alone, as the
        /// highlights list what each initiative left unanswered.
        /// </summary>
        public static List<string> GetErrorMessages(InitiativeDTO initiative)
        {
            // A throwaway model lets the static check run without the context or any user, so no
            // database access happens.
            var model = new InitiativeDetailsViewModel { Initiative = initiative };
            _Validate(model);
            return GetErrorMessages(model);
        }

        /// <summary>
        /// A new initiative (id 0) is made for the user's agency, flagged as an override initiative
        /// while an override is active; the report's domains, partners, strategies and indicators
        /// become those the form holds. The details count as complete only once saved again.
        /// </summary>
        public InitiativeDetailsViewModel AutoSaveInitiativeDetails(InitiativeDTO initiative, int reportId, Guid userLoginGuid)
        {
            // Writes whatever the form holds, valid or not. The details count as incomplete until
            // SaveInitiativeDetails checks them again.
            var loggedInUser = _GetLoggedInUser(userLoginGuid);
            M3CommunityLevelInitiative entity;
            M3CommunityDetail detail;
            // Id 0 creates the initiative. Any other id goes through _GetWritableInitiative, which
            // throws for a disposed or read-only initiative and makes a detail row when the report
            // has none.
            if (initiative.InitiativeId == 0)
            {
                // A created initiative always goes to the user's own agency, never to one chosen
                // by an administrator.
                var agencyId = loggedInUser.AgencyId;
                var (active, pending) = _GetOverrideStatus(agencyId, reportId);
                // The read-only check comes before any insert, so nothing is stored for a user who
                // cannot write.
                if (InitiativesReadonly(loggedInUser, active, pending, agencyId, reportId)) throw new Exception("Invalid Permissions");
                // The flag is true or null, never false. Both the list filter (!= true) and the
                // override swap treat null as an ordinary initiative.
                entity = new M3CommunityLevelInitiative { AgencyId = agencyId, CreatedById = loggedInUser.UserId, InitiativeName = "", IsOverrideInitiative = active ? true : null };
                _context.M3CommunityLevelInitiatives.Add(entity);
                // Saved at once so entity.Id holds the stored id before the detail and child rows
                // below refer to it.
                _context.SaveChanges();
                // The new detail row is only tracked here and is stored by the SaveChanges below.
                detail = _AddDetail(entity.Id, reportId);
            }
            else
                (entity, detail) = _GetWritableInitiative(initiative.InitiativeId, reportId, loggedInUser, false);

            // Only the name is trimmed; the narrative fields are stored as typed, with null turned
            // into "".
            entity.InitiativeName = initiative.InitiativeName?.Trim() ?? "";
            entity.StartDate = initiative.StartDate;
            detail.IncludesCsbgFunds = initiative.IncludesCsbgFunds;
            detail.IncludesCaresFunds = initiative.IncludesCaresFunds;
            detail.IncludesDisasterSupplementalFunds = initiative.IncludesDisasterSupplementalFunds;
            detail.Problem = initiative.Problem ?? "";
            detail.Goal = initiative.Goal ?? "";
            // A missing choice or an id of 0 or less clears the choice: Community { CommunityId =
            // 0 } stores null. The same rule holds for duration, partnership type, progress and
            // status.
            detail.CommunityId = initiative.Community?.CommunityId > 0 ? initiative.Community.CommunityId : null;
            // The other-community text is kept even when a regular community is chosen.
            detail.CommunityOtherText = initiative.Community?.OtherText ?? "";
            detail.DurationId = initiative.Duration?.DurationId > 0 ? initiative.Duration.DurationId : null;
            detail.DurationNarrative = initiative.DurationNarrative ?? "";
            detail.PartnershipTypeId = initiative.PartnershipType?.PartnershipTypeId > 0 ? initiative.PartnershipType.PartnershipTypeId : null;
            detail.PartnerNarrative = initiative.PartnerNarrative ?? "";
            detail.ProgressId = initiative.Progress?.ProgressId > 0 ? initiative.Progress.ProgressId : null;
            detail.Impact = initiative.Impact ?? "";
            detail.StatusId = initiative.Status?.StatusId > 0 ? initiative.Status.StatusId : null;
            detail.Lesson = initiative.Lesson ?? "";
            // Every auto-save marks the details incomplete, so a later edit cannot keep an old
            // Completed flag.
            detail.Completed = false;
            detail.LastModifiedUserId = loggedInUser.UserId;
            // Local server time.
            detail.LastModifiedDate = DateTime.Now;

            int id = entity.Id, agency = (int)entity.AgencyId!;
            // Each child set is rewritten to match the form for this initiative and report only;
            // rows for other reports are untouched. Domains carry no extra data, so kept rows need
            // no update.
            _Replace(_context.M3CommunityDomains, _context.M3CommunityDomains.Where(x => x.InitiativeId == id && x.ReportId == reportId).ToList(),
                (initiative.Domains ?? []).Select(d => new M3CommunityDomain { InitiativeId = id, AgencyId = agency, ReportId = reportId, DomainId = d.DomainId }), x => x.DomainId, (_, _) => { });
            // Partner rows without a type are dropped. A kept row takes the new partner names.
            _Replace(_context.M3CommunityPartners, _context.M3CommunityPartners.Where(x => x.InitiativeId == id && x.ReportId == reportId).ToList(),
                (initiative.Partners ?? []).Where(p => p.PartnerType != null).Select(p => new M3CommunityPartner { InitiativeId = id, AgencyId = agency, ReportId = reportId, PartnerType = p.PartnerType.PartnerTypeId, Partners = p.Partners ?? "" }),
                x => x.PartnerType, (x, w) => x.Partners = w.Partners);
            // Strategies are matched by strategy id, and a kept row takes the new other text.
            _Replace(_context.M3CommunityStrategies, _context.M3CommunityStrategies.Where(x => x.InitiativeId == id && x.ReportId == reportId).ToList(),
                (initiative.Strategies ?? []).Select(s => new M3CommunityStrategy { InitiativeId = id, AgencyId = agency, ReportId = reportId, StrategyId = s.StrategyId, OtherText = s.OtherText ?? "" }),
                x => x.StrategyId, (x, w) => x.OtherText = w.OtherText);
            // Only indicators chosen as ultimate outcomes are stored; unchoosing one deletes its
            // row. HasReport is 1 when it is also an outcome for this report year, otherwise 0.
            _Replace(_context.M3CommunityIndicators, _context.M3CommunityIndicators.Where(x => x.InitiativeId == id && x.ReportId == reportId).ToList(),
                (initiative.Indicators ?? []).Where(i => i.SelectedAsUltimateOutcome).Select(i => new M3CommunityIndicator { InitiativeId = id, AgencyId = agency, ReportId = reportId, IndicatorId = i.IndicatorId, HasReport = i.SelectedAsOutcomeForThisReportYear ? 1 : 0, OtherText = i.OtherText ?? "" }),
                x => x.IndicatorId, (x, w) => (x.HasReport, x.OtherText) = (w.HasReport, w.OtherText));
            // One save commits the scalar edits, the new detail (if any) and all four child-set
            // changes together.
            _context.SaveChanges();
            // The re-read returns fresh messages and DetailsValid, while the stored Completed flag
            // stays false.
            return GetInitiativeDetailsViewModel(id, reportId, false, userLoginGuid);
        }

        /// <summary>
        /// Rows that are no longer wanted go, new ones come, and kept ones take the wanted values.
        /// </summary>
        private static void _Replace<T>(DbSet<T> set, List<T> existing, IEnumerable<T> wanted, Func<T, int> key, Action<T, T> update) where T : class
        {
            // DistinctBy keeps the first row for each key, so wanted keys 3, 3, 5 become 3 and 5.
            var rows = wanted.DistinctBy(key).ToList();
            // Existing keys 1 and 3 with wanted keys 3 and 5: row 1 is removed here, 3 is updated
            // and 5 is added below.
            set.RemoveRange(existing.Where(e => !rows.Any(w => key(w) == key(e))));
            foreach (var row in rows)
            {
                // A kept row is changed in place through update, so its own key and identity stay
                // as stored.
                var kept = existing.FirstOrDefault(e => key(e) == key(row));
                if (kept == null) set.Add(row);
                else update(kept, row);
            }
        }

        /// <summary>
        /// Text fields start as "" rather than null. Nothing is saved here; the row is stored by
        /// the caller's next SaveChanges.
        /// </summary>
        private M3CommunityDetail _AddDetail(int initiativeId, int reportId)
        {
            var detail = new M3CommunityDetail { InitiativeId = initiativeId, ReportId = reportId, Completed = false, CommunityOtherText = "", DurationNarrative = "", Goal = "", Impact = "", Lesson = "", PartnerNarrative = "", Problem = "" };
            _context.M3CommunityDetails.Add(detail);
            return detail;
        }

        /// <summary>
        /// The initiative and its details for the report (made when it has none yet), when the
        /// user may change them; a disposed initiative is changed only to be restored.
        /// </summary>
        private (M3CommunityLevelInitiative, M3CommunityDetail) _GetWritableInitiative(int initiativeId, int reportId, User loggedInUser, bool evenIfDisposed)
        {
            // Single throws when no initiative has this id.
            var initiative = _context.M3CommunityLevelInitiatives.Single(i => i.Id == initiativeId);
            // Throws when the initiative belongs to an agency the user may not see.
            var agencyId = _GetAgencyId(loggedInUser, initiative.AgencyId);
            var (active, pending) = _GetOverrideStatus(agencyId, reportId);
            // Only SetInitiativeDisposed passes evenIfDisposed, so a disposed initiative can be
            // restored. The read-only rules still apply even then.
            if ((initiative.Disposed == 1 && !evenIfDisposed) || InitiativesReadonly(loggedInUser, active, pending, agencyId, reportId)) throw new Exception("Invalid Permissions");
            // When a report has several detail rows, the one with the highest Id wins, as in
            // _ToDTOs. When it has none, a blank one is added.
            var detail = _context.M3CommunityDetails.Where(d => d.InitiativeId == initiativeId && d.ReportId == reportId).OrderByDescending(d => d.Id).FirstOrDefault()
                ?? _AddDetail(initiativeId, reportId);
            return (initiative, detail);
        }

        /// <summary>
        /// Nothing from the form is taken here: the stored details are re-read, validated, and
        /// Completed is set from the result.
        /// </summary>
        public InitiativeDetailsViewModel SaveInitiativeDetails(int initiativeId, int reportId, Guid userLoginGuid)
        {
            var loggedInUser = _GetLoggedInUser(userLoginGuid);
            var (_, detail) = _GetWritableInitiative(initiativeId, reportId, loggedInUser, false);
            // Stores any detail row just created, so the reload below, which queries the database,
            // finds it.
            _context.SaveChanges();
            // The model is built and validated before Completed changes.
            var model = GetInitiativeDetailsViewModel(initiativeId, reportId, false, userLoginGuid);
            // Completed is true only when every message came back empty.
            detail.Completed = model.DetailsValid;
            detail.LastModifiedUserId = loggedInUser.UserId;
            detail.LastModifiedDate = DateTime.Now;
            _context.SaveChanges();
            // The model's initiative was read before the update above, so its status fields are
            // patched to match what was just stored.
            model.Initiative.DetailsValid = model.DetailsValid;
            model.Initiative.DetailsLastSaved = detail.LastModifiedDate;
            model.Initiative.DetailsLastSavedBy = loggedInUser.GetFullName();
            return model;
        }

        /// <summary>
        /// Non-reportable is kept on the report's detail row, not on the initiative, so it can
        /// differ from report to report. Disposed initiatives are refused.
        /// </summary>
        public void SetInitiativeNonReportable(int initiativeId, int reportId, bool nonReportable, Guid userLoginGuid)
        {
            var loggedInUser = _GetLoggedInUser(userLoginGuid);
            var (_, detail) = _GetWritableInitiative(initiativeId, reportId, loggedInUser, false);
            detail.NonReportable = nonReportable;
            _context.SaveChanges();
        }

        /// <summary>
        /// Only an initiative that starts in this report can be disposed; one carried over from an
        /// earlier report is marked non-reportable instead.
        /// </summary>
        public void SetInitiativeDisposed(int initiativeId, int reportId, bool disposed, Guid userLoginGuid)
        {
            // Allows a disposed initiative through, since restoring one is a write to it.
            var loggedInUser = _GetLoggedInUser(userLoginGuid);
            var (initiative, _) = _GetWritableInitiative(initiativeId, reportId, loggedInUser, true);
            var report = _context.Reports.Single(r => r.ReportId == reportId);
            // Only disposing is checked; restoring always passes. CanBeDisposed comes from
            // _ToDTOs: true only when the initiative's earliest report is this one, or when it has
            // no detail rows at all.
            if (disposed && !_ToDTOs([initiative], report).Single().CanBeDisposed)
                throw new Exception("This initiative was reported in an earlier report, so it can only be marked non-reportable.");
            // Stored as 1 or 0; readers test for 1, so any other value counts as not disposed.
            initiative.Disposed = disposed ? 1 : 0;
            _context.SaveChanges();
        }

        /// <summary>
        /// Every user type but a plain user may write; a plain user has the permission given on
        /// the report's initiatives part (a part with no sections), none without one.
        /// </summary>
        public UserPermissionLevel GetUserModule3PermissionLevel(int reportId, User user)
        {
            // System administrators, aggregate readers and any other non-plain type get write
            // access from this check alone. InitiativesReadonly still makes aggregate readers
            // read-only.
            if (!user.IsUserType(UserTypeEnum.User)) return UserPermissionLevel.WriteAccess;
            // The initiatives part is the report part with no sections. When several such rows
            // match, whichever comes first is used.
            var permission = _context.UserPermissions.FirstOrDefault(p => p.UserId == user.UserId && p.Part.ReportId == reportId && !_context.Sections.Any(s => s.PartId == p.PartId));
            // An explicit NoAccess outranks any read or write flag on the same row.
            if (permission == null || permission.NoAccess == true) return UserPermissionLevel.NoAccess;
            // Write outranks read. Null flags count as false, so a row with no flags set means no
            // access.
            return permission.WriteAccess == true ? UserPermissionLevel.WriteAccess : permission.ReadAccess == true ? UserPermissionLevel.ReadAccess : UserPermissionLevel.NoAccess;
        }

        /// <summary>
        /// Read only for aggregate readers, without write permission, for another agency (but to
        /// system administrators), while an override awaits review, and, unless an override is
        /// active, once the report is locked or the agency has submitted it.
        /// </summary>
        public bool InitiativesReadonly(User loggedInUser, bool hasActiveOverride, bool hasPendingOverride, int agencyId, int reportId)
        {
            // Single throws for an unknown report.
            var report = _context.Reports.Single(r => r.ReportId == reportId);
            // Cheap checks come first; the permission and submission lookups run only when nothing
            // earlier has already decided. An active override lifts the admin lock, the NASCSP
            // lock and submission, but not a pending override, a missing write permission or
            // another agency.
            return loggedInUser.IsUserType(UserTypeEnum.AggregateReadonly) || hasPendingOverride
                || (loggedInUser.AgencyId != agencyId && !loggedInUser.IsUserType(UserTypeEnum.SystemAdministrator))
                || GetUserModule3PermissionLevel(reportId, loggedInUser) != UserPermissionLevel.WriteAccess
                || (!hasActiveOverride && (report.AdminLock == true || report.LockDataForReportingToNascsp == true || _IsSubmitted(agencyId, reportId)));
        }

        /// <summary>
        /// The initiatives that have details in the report, by name. Without an agency a system
        /// administrator or aggregate reader gets every agency's; others only ever get their own.
        /// Override initiatives come only when asked for, and then stand in for those they
        /// override.
        /// </summary>
        public List<InitiativeDTO> GetInitiativeDTOs(GetInitiativesDTO getInitiatives, User loggedInUser)
        {
            // Filters are applied in the database. Only the final list is built in memory by
            // _ToDTOs.
            var g = getInitiatives;
            // An initiative appears in a report only once it has a detail row for that report.
            var query = _context.M3CommunityLevelInitiatives.Where(i => i.M3CommunityDetails.Any(d => d.ReportId == g.ReportId));
            // A null Disposed counts as not disposed, because the test is != 1.
            query = g.Disposed ? query.Where(i => i.Disposed == 1) : query.Where(i => i.Disposed != 1);
            if (g.InitiativeId != null) query = query.Where(i => i.Id == g.InitiativeId);
            if (g.AgencyId != null)
            {
                // Throws for an agency the user may not see, so a chosen agency is always checked.
                var agencyId = _GetAgencyId(loggedInUser, g.AgencyId);
                query = query.Where(i => i.AgencyId == agencyId);
            }
            else if (!loggedInUser.IsUserType(UserTypeEnum.SystemAdministrator) && !loggedInUser.IsUserType(UserTypeEnum.AggregateReadonly))
                query = query.Where(i => i.AgencyId == loggedInUser.AgencyId);
            // Excludes an initiative when any of its detail rows for this report is marked
            // non-reportable.
            if (g.ExcludeNonReportable) query = query.Where(i => !i.M3CommunityDetails.Any(d => d.ReportId == g.ReportId && d.NonReportable == true));
            // With override initiatives requested, any initiative some override points at is
            // dropped, leaving the override in its place. Otherwise every override initiative is
            // left out.
            query = g.OverrideInitiatives
                ? query.Where(i => !_context.M3CommunityLevelInitiatives.Any(o => o.IsOverrideInitiative == true && o.OverridesInitiativeId == i.Id))
                : query.Where(i => i.IsOverrideInitiative != true);
            var report = _context.Reports.Single(r => r.ReportId == g.ReportId);
            // Sorted by name in the database; _ToDTOs keeps the order of the list it is given.
            var initiatives = _ToDTOs(query.OrderBy(i => i.InitiativeName).ToList(), report);
            // Every initiative carries the viewer's name, not its author's.
            initiatives.ForEach(i => i.LoggedInUserName = loggedInUser.GetFullName());
            return initiatives;
        }

        /// <summary>
        /// The initiatives as the report has them, read in one query per table.
        /// </summary>
        private List<InitiativeDTO> _ToDTOs(List<M3CommunityLevelInitiative> initiatives, Report report)
        {
            // Each table below is read once for all these ids, then matched per initiative in
            // memory.
            var ids = initiatives.Select(i => i.Id).ToList();
            var reportId = report.ReportId;
            // Newest first, so FirstOrDefault further down takes the latest detail row when a
            // report has more than one.
            var details = _context.M3CommunityDetails.Include(d => d.User).Where(d => ids.Contains(d.InitiativeId) && d.ReportId == reportId).OrderByDescending(d => d.Id).ToList();
            // The starting report is the one with the earliest start date, with ties going to the
            // lower id, among all reports that have a detail row. With detail rows in reports 8
            // (earlier) and 11, viewing report 11 gives 8, so CanBeDisposed is false.
            var firstReports = _context.M3CommunityDetails.Where(d => ids.Contains(d.InitiativeId))
                .Select(d => new { d.InitiativeId, d.ReportId, d.Report.StartDate }).ToList()
                .GroupBy(d => d.InitiativeId).ToDictionary(g => g.Key, g => g.OrderBy(d => d.StartDate).ThenBy(d => d.ReportId).First().ReportId);
            // Child rows are read for this report only, in the same orders the form's lookup lists
            // use.
            var domains = _context.M3CommunityDomains.Include(d => d.Domain).Where(d => ids.Contains(d.InitiativeId) && d.ReportId == reportId).OrderBy(d => d.DomainId).ToList();
            var partners = _context.M3CommunityPartners.Include(p => p.PartnerTypeNavigation).Where(p => ids.Contains(p.InitiativeId) && p.ReportId == reportId).OrderBy(p => p.PartnerType).ToList();
            var strategies = _context.M3CommunityStrategies.Include(s => s.Strategy).ThenInclude(s => s.StrategyTypeNavigation).Where(s => ids.Contains(s.InitiativeId) && s.ReportId == reportId)
                .OrderBy(s => s.Strategy.StrategyType).ThenBy(s => s.Strategy.Order).ToList();
            var indicators = _context.M3CommunityIndicators.Include(i => i.Indicator).ThenInclude(i => i.StrategyTypeNavigation).Where(i => ids.Contains(i.InitiativeId) && i.ReportId == reportId)
                .OrderBy(i => i.Indicator.StrategyType).ThenBy(i => i.Indicator.Order).ToList();
            // Only indicators marked as reported (HasReport 1) in the previous report count toward
            // ReportedOnInPreviousReportYear.
            var previousIndicators = _context.M3CommunityIndicators.Where(i => ids.Contains(i.InitiativeId) && i.ReportId == report.PreviousReportId && i.HasReport == 1).ToList();
            var agencyIds = initiatives.Select(i => i.AgencyId).Distinct().ToList();
            // Names keyed by agency id. An initiative without an agency is looked up as 0 and gets
            // null when there is no such entry.
            var agencies = _context.Agencies.Where(a => agencyIds.Contains(a.AgencyId)).ToDictionary(a => a.AgencyId, a => a.AgencyName);
            // Lookup tables are loaded whole, so each initiative's choices are resolved in memory.
            var communities = _context.M3InitiativeCommunities.ToList();
            var durations = _context.M3InitiativeDurations.ToList();
            var partnershipTypes = _context.M3InitiativePartnershipTypes.ToList();
            var progresses = _context.M3InitiativeProgresses.ToList();
            var statuses = _context.M3InitiativeStatuses.ToList();

            return initiatives.Select(i =>
            {
                // With no detail row for this report, d is null and every detail field comes out
                // blank or null.
                var d = details.FirstOrDefault(x => x.InitiativeId == i.Id);
                // community is found only when d exists, which makes the d! below it hold.
                var community = communities.FirstOrDefault(c => c.CommunityId == d?.CommunityId);
                var duration = durations.FirstOrDefault(x => x.DurationId == d?.DurationId);
                var partnershipType = partnershipTypes.FirstOrDefault(x => x.PartnershipTypeId == d?.PartnershipTypeId);
                var progress = progresses.FirstOrDefault(x => x.ProgressId == d?.ProgressId);
                var status = statuses.FirstOrDefault(x => x.StatusId == d?.StatusId);
                // No entry means the initiative has no detail rows at all; CanBeDisposed then
                // treats it as disposable.
                var startingReportId = firstReports.TryGetValue(i.Id, out var first) ? first : (int?)null;
                return new InitiativeDTO
                {
                    InitiativeId = i.Id,
                    OverridesInitiativeId = i.OverridesInitiativeId,
                    IsOverrideInitiative = i.IsOverrideInitiative,
                    AgencyId = i.AgencyId ?? 0,
                    AgencyName = agencies.GetValueOrDefault(i.AgencyId ?? 0),
                    ReportName = report.Name,
                    DetailsValid = d?.Completed == true,
                    DetailsLastSaved = d?.LastModifiedDate,
                    DetailsLastSavedBy = d?.User?.GetFullName(),
                    NonReportable = d?.NonReportable == true,
                    Disposed = i.Disposed == 1,
                    CreatedById = i.CreatedById,
                    ReportId = reportId,
                    StartingReportId = startingReportId,
                    InitiativeName = i.InitiativeName,
                    IncludesCsbgFunds = d?.IncludesCsbgFunds,
                    IncludesCaresFunds = d?.IncludesCaresFunds,
                    IncludesDisasterSupplementalFunds = d?.IncludesDisasterSupplementalFunds,
                    StartDate = i.StartDate,
                    ProjectYear = i.GetProjectYear(report),
                    Problem = d?.Problem ?? "",
                    Goal = d?.Goal ?? "",
                    Domains = domains.Where(x => x.InitiativeId == i.Id).Select(x => new InitiativeDomainDTO { DomainId = x.DomainId, DomainText = x.Domain?.DomainName }).ToList(),
                    Community = community == null ? null : new InitiativeCommunityDTO { CommunityId = community.CommunityId, CommunityText = community.CommunityName, Other = community.Other == 1, OtherText = d!.CommunityOtherText },
                    Duration = duration == null ? null : new InitiativeDurationDTO { DurationId = duration.DurationId, DurationText = duration.DurationText },
                    DurationNarrative = d?.DurationNarrative ?? "",
                    PartnershipType = partnershipType == null ? null : new InitiativePartnershipTypeDTO { PartnershipTypeId = partnershipType.PartnershipTypeId, PartnershipTypeText = partnershipType.PartnershipTypeText },
                    Partners = partners.Where(x => x.InitiativeId == i.Id).Select(x => new InitiativePartnerDTO
                    {
                        PartnerType = new InitiativePartnerTypeDTO { PartnerTypeId = x.PartnerType, PartnerTypeText = x.PartnerTypeNavigation?.PartnershipType, ShortText = x.PartnerTypeNavigation?.ShortText },
                        Partners = x.Partners
                    }).ToList(),
                    PartnerNarrative = d?.PartnerNarrative ?? "",
                    Progress = progress == null ? null : new InitiativeProgressDTO { ProgressId = progress.ProgressId, ProgressText = progress.ProgressText },
                    Impact = d?.Impact ?? "",
                    Status = status == null ? null : new InitiativeStatusDTO { StatusId = status.StatusId, StatusText = status.StatusText },
                    Lesson = d?.Lesson ?? "",
                    Indicators = indicators.Where(x => x.InitiativeId == i.Id).Select(x =>
                    {
                        // Mapped through the same helper as the lookup list, so stored choices
                        // match the form's entries by id and text.
                        var indicator = _ToIndicatorDTO(x.Indicator);
                        indicator.OtherText = x.OtherText;
                        // Only ultimate outcomes are ever stored, so each one read back is
                        // selected.
                        indicator.SelectedAsUltimateOutcome = true;
                        indicator.SelectedAsOutcomeForThisReportYear = x.HasReport == 1;
                        // True when the previous report stored this same indicator for this
                        // initiative as reported.
                        indicator.ReportedOnInPreviousReportYear = previousIndicators.Any(p => p.InitiativeId == i.Id && p.IndicatorId == x.IndicatorId);
                        return indicator;
                    }).ToList(),
                    Strategies = strategies.Where(x => x.InitiativeId == i.Id).Select(x =>
                    {
                        // OtherText comes from the stored row, since the lookup strategy holds
                        // none.
                        var strategy = _ToStrategyDTO(x.Strategy);
                        strategy.OtherText = x.OtherText;
                        return strategy;
                    }).ToList(),
                    CanBeDisposed = startingReportId == null || startingReportId == reportId
                };
            }).ToList();
        }
    }
}
