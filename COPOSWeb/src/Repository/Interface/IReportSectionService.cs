/*
 * Builds and saves report sections, parts and full reports, along with their answers, notes,
 * living wage definitions and initiative reports. It also builds aggregate narrative, additional
 * indicator and FNPI progress reports. Several members take override flags or quarters, so what is
 * saved or validated depends on whether an override is active. GetValidationQuarter and
 * UpdateSectionModified expose that quarter and modification logic directly.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel.InitiativeManagement;
using COPOSWeb.Repository.ViewModel.Notes;
using COPOSWeb.Repository.ViewModel.ReportSection;
using COPOSWeb.Repository.ViewModel.AggregateNarrativeReport;
using COPOSWeb.Enums;
using COPOSWeb.Repository.ViewModel.AdditionalIndicatorReport;
using COPOSWeb.Repository.ViewModel.FnpiProgressReport;

namespace COPOSWeb.Repository.Interface;

public interface IReportSectionService
{
    /// <summary>
    /// forRenderingReport lets the same section view be built for rendering a report instead of for
    /// editing.
    /// </summary>
    public ReportSectionViewModel GetReportSectionViewModel(ReportSectionParamsDTO reportSectionParams, bool forRenderingReport, Guid userLoginGuid);
    public ReportPartViewModel GetReportPartViewModel(ReportSectionParamsDTO reportSectionParams, Guid userLoginGuid);
    public FullReportViewModel GetFullReportViewModel(ReportSectionParamsDTO reportSectionParams, Guid userLoginGuid);
    /// <summary>
    /// viaWorkPlan marks an answer saved through the work plan path rather than the section page.
    /// </summary>
    public ReportSectionViewModel SaveSectionAnswer(bool viaWorkPlan, SaveSectionAnswerDTO saveSectionAnswer, Guid userLoginGuid);
    /// <summary>
    /// Stores the cells that auto-completes fill in the user's agency's section, after its answers
    /// changed elsewhere than through SaveSectionAnswer (an override's revert).
    /// </summary>
    public void StoreAutoCompletedAnswers(int sectionId, int reportId, Guid userLoginGuid);
    public ReportSectionViewModel SaveQuestionNote(SaveQuestionNoteDTO saveQuestionNote, Guid userLoginGuid);
    public ReportSectionViewModel SaveLivingWageDefinition(SaveLivingWageDefinitionDTO saveLivingWageDefinitionDTO, Guid userLoginGuid);
    public SaveSectionViewModel SaveSection(SaveSectionDTO saveSection, Guid userLoginGuid);
    /// <summary>
    /// Takes already loaded initiative, report and user entities plus the two override flags, not a
    /// login Guid, so callers resolve them first.
    /// </summary>
    public InitiativeReportViewModel GetInitiativeReportViewModel(M3CommunityLevelInitiative initiative, Report report, User loggedInUser, bool hasActiveOverride, bool hasPendingOverride);
    public ReportSectionViewModel SaveInitiativeAnswers(int initiativeId, int reportId, InitiativeIndicatorDTO indicator, Guid userLoginGuid);
    public ReportSectionViewModel SaveInitiativeGeneralComments(InitiativeGeneralCommentsDTO comments, Guid userLoginGuid);
    public SaveSectionViewModel SaveInitiativeReport(int initiativeId, int reportId, Guid userLoginGuid);
    /// <summary>
    /// Records who modified the section, for which agency and in which quarter. It takes whether an
    /// override is active and whether the section was valid, and returns the resulting
    /// SectionModified.
    /// </summary>
    public SectionModified UpdateSectionModified(Section section, int userId, int agencyId, ReportQuarter savingQuarter, bool hasActiveOverride, bool valid);
    public NotesViewModel GetNotesViewModel(int? initiativeId, int? sectionId, int? agencyId, int reportId, Guid userLoginGuid);
    /// <summary>
    /// Takes only the report id and a font multiplier, not a login Guid.
    /// </summary>
    public AggregateNarrativeReportViewModel GetAggregateNarrativeReportViewModel(int reportId, decimal fontMultiplier);
    public AdditionalIndicatorReportViewModel GetAdditionalIndicatorReportViewModel(int reportId);
    /// <summary>
    /// Picks the quarter used for validation from the current quarter, the override flag and a
    /// nullable quarter 4 lock date.
    /// </summary>
    public ReportQuarter GetValidationQuarter(ReportQuarter currentQuarter, bool hasActiveOverride, DateTime? quarter4LockDate);
    public FnpiProgressReportViewModel GetFnpiProgressReportViewModel(int reportId, int? agencyId, Guid userLoginGuid);
}
