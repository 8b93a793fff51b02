/*
 * Exposes the application's database to Entity Framework Core as one unit-of-work object that
 * holds one DbSet per entity type. Code reads rows by querying these sets, stages inserts, updates
 * and deletes on them, and then writes all staged changes with a single SaveChanges call. Which
 * constructor builds the instance decides where the database provider and connection come from.
 * All sets on one instance share its change tracker, so changes made through different sets are
 * saved together. A DbContext is not thread-safe, so one instance should serve only one operation
 * at a time.
 */
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository;

public partial class COPOSWebContext : DbContext
{
    /// <summary>
    /// Passes no options to the base class, so the provider and connection must be supplied by an
    /// OnConfiguring override. If nothing configures a provider, EF Core throws an
    /// InvalidOperationException the first time the instance needs one, such as on the first query
    /// or SaveChanges. A public parameterless constructor also lets design-time tools and test code
    /// create the context without a dependency-injection container.
    /// </summary>
    public COPOSWebContext()
    {
    }

    /// <summary>
    /// Used when options are built outside the class, typically by
    /// AddDbContext&lt;COPOSWebContext&gt;, which supplies exactly
    /// DbContextOptions&lt;COPOSWebContext&gt;. The generic options type keeps this context from
    /// picking up options registered for another context type. If OnConfiguring is overridden, it
    /// is still called after these options are applied and can add to them.
    /// </summary>
    public COPOSWebContext(DbContextOptions<COPOSWebContext> options)
        : base(options)
    {
    }

    /// <summary>
    /// EF Core's DbContext constructor finds every public DbSet property that has a setter, like
    /// this one, and assigns it a set instance. So none of these properties is null once the
    /// context exists, and callers never need to set them. The properties are virtual so that a
    /// mocking library can override them to return fake sets in tests. Each set's entity type also
    /// joins the model by convention, with the table name defaulting to the property name unless
    /// the model configures another.
    /// </summary>
    public virtual DbSet<AdditionalFundingAnswer> AdditionalFundingAnswers { get; set; }

    public virtual DbSet<Agency> Agencies { get; set; }

    public virtual DbSet<AgencyCounty> AgencyCounties { get; set; }

    /// <summary>
    /// The property and its entity type share the name AgencyMonitoringDetails, which C# allows.
    /// Inside this class, a bare AgencyMonitoringDetails in an expression means the property, while
    /// in a type position it means the class.
    /// </summary>
    public virtual DbSet<AgencyMonitoringDetails> AgencyMonitoringDetails { get; set; }

    public virtual DbSet<AgencyMonitoringLetter> AgencyMonitoringLetters { get; set; }

    public virtual DbSet<AgencyQuestionnaireAnswer> AgencyQuestionnaireAnswers { get; set; }

    public virtual DbSet<AgencyQuestionnaireClosingComments> AgencyQuestionnaireClosingComments { get; set; }

    public virtual DbSet<AgencyQuestionnaireFollowUpAnswer> AgencyQuestionnaireFollowUpAnswers { get; set; }

    public virtual DbSet<AgencyQuestionnaireFollowUpQuestion> AgencyQuestionnaireFollowUpQuestions { get; set; }

    public virtual DbSet<AgencyQuestionnaireItem> AgencyQuestionnaireItems { get; set; }

    public virtual DbSet<AgencyQuestionnaireQuestion> AgencyQuestionnaireQuestions { get; set; }

    public virtual DbSet<AgencyQuestionnaireSection> AgencyQuestionnaireSections { get; set; }

    public virtual DbSet<AgencyQuestionnaireSectionStatus> AgencyQuestionnaireSectionStatuses { get; set; }

    public virtual DbSet<AgencyQuestionnaireStatus> AgencyQuestionnaireStatuses { get; set; }

    public virtual DbSet<AgencyStatusReportNote> AgencyStatusReportNotes { get; set; }

    public virtual DbSet<AgencySubContractorAmount> AgencySubContractorAmounts { get; set; }

    public virtual DbSet<AgencySubContractorFundingSource> AgencySubContractorFundingSources { get; set; }

    public virtual DbSet<AgencySubContractorHic> AgencySubContractorHics { get; set; }

    public virtual DbSet<AgencySubContractor> AgencySubContractors { get; set; }

    public virtual DbSet<AgencyWapContractNumber> AgencyWapContractNumbers { get; set; }

    public virtual DbSet<AgencyWorkType> AgencyWorkTypes { get; set; }

    public virtual DbSet<Alert> Alerts { get; set; }

    public virtual DbSet<Announcement> Announcements { get; set; }

    public virtual DbSet<Answer> Answers { get; set; }

    public virtual DbSet<AnswerType> AnswerTypes { get; set; }

    public virtual DbSet<ArithmeticOperator> ArithmeticOperators { get; set; }

    public virtual DbSet<AutoComplete> AutoCompletes { get; set; }

    public virtual DbSet<AutoFill> AutoFills { get; set; }

    public virtual DbSet<BannerMessage> BannerMessages { get; set; }

    public virtual DbSet<BannerMessageUserAcknowledgement> BannerMessageUserAcknowledgements { get; set; }

    public virtual DbSet<BoardApproval> BoardApprovals { get; set; }

    public virtual DbSet<BoardHistory> BoardHistories { get; set; }

    public virtual DbSet<BoardMember> BoardMembers { get; set; }

    public virtual DbSet<BoardMemberType> BoardMemberTypes { get; set; }

    public virtual DbSet<BoardVacancy> BoardVacancies { get; set; }

    public virtual DbSet<BudgetAnswer> BudgetAnswers { get; set; }

    public virtual DbSet<BudgetItem> BudgetItems { get; set; }

    public virtual DbSet<CaresQuestionMap> CaresQuestionMaps { get; set; }

    public virtual DbSet<CfdaNumber> CfdaNumbers { get; set; }

    public virtual DbSet<CommunityActionPlanAnswer> CommunityActionPlanAnswers { get; set; }

    public virtual DbSet<CommunityActionPlanDocument> CommunityActionPlanDocuments { get; set; }

    public virtual DbSet<CommunityActionPlanQuestion> CommunityActionPlanQuestions { get; set; }

    public virtual DbSet<CommunityActionPlanQuestionAnswer> CommunityActionPlanQuestionAnswers { get; set; }

    public virtual DbSet<CoposHelpLink> CoposHelpLinks { get; set; }

    public virtual DbSet<CoposHelpLinkType> CoposHelpLinkTypes { get; set; }

    public virtual DbSet<CoposYtyMap> CoposYtyMaps { get; set; }

    public virtual DbSet<County> Counties { get; set; }

    public virtual DbSet<DisabledCell> DisabledCells { get; set; }

    public virtual DbSet<DiscretionaryRequest> DiscretionaryRequests { get; set; }

    public virtual DbSet<DiscretionaryRequestAnswer> DiscretionaryRequestAnswers { get; set; }

    public virtual DbSet<DiscretionaryRequestBudgetAnswer> DiscretionaryRequestBudgetAnswers { get; set; }

    public virtual DbSet<DiscretionaryRequestDocument> DiscretionaryRequestDocuments { get; set; }

    public virtual DbSet<DiscretionaryRequestNarrativeAnswer> DiscretionaryRequestNarrativeAnswers { get; set; }

    public virtual DbSet<DiscretionaryRequestQuestion> DiscretionaryRequestQuestions { get; set; }

    public virtual DbSet<EnrollmentGoalAnswer> EnrollmentGoalAnswers { get; set; }

    public virtual DbSet<Equipment> Equipments { get; set; }

    public virtual DbSet<EquipmentDisposalReason> EquipmentDisposalReasons { get; set; }

    public virtual DbSet<EquipmentFundingSource> EquipmentFundingSources { get; set; }

    public virtual DbSet<FeedbackAdmin> FeedbackAdmins { get; set; }

    public virtual DbSet<FeedbackSubject> FeedbackSubjects { get; set; }

    public virtual DbSet<FuelType> FuelTypes { get; set; }

    public virtual DbSet<FuelTypePrice> FuelTypePrices { get; set; }

    public virtual DbSet<FundingSource> FundingSources { get; set; }

    public virtual DbSet<Group> Groups { get; set; }

    /// <summary>
    /// The set's name is the type name with an s appended, GroupItems2s. Callers must use this
    /// exact spelling, and by convention it is also the default table name.
    /// </summary>
    public virtual DbSet<GroupItems2> GroupItems2s { get; set; }

    public virtual DbSet<GroupType> GroupTypes { get; set; }

    public virtual DbSet<Heading> Headings { get; set; }

    public virtual DbSet<HeadingType> HeadingTypes { get; set; }

    public virtual DbSet<Job> Jobs { get; set; }

    public virtual DbSet<KeyStaff> KeyStaffs { get; set; }

    public virtual DbSet<LivingWageDefinition> LivingWageDefinitions { get; set; }

    public virtual DbSet<LogicalOperator> LogicalOperators { get; set; }

    public virtual DbSet<M3CommunityDetail> M3CommunityDetails { get; set; }

    public virtual DbSet<M3CommunityDomain> M3CommunityDomains { get; set; }

    public virtual DbSet<M3CommunityGeneralComment> M3CommunityGeneralComments { get; set; }

    public virtual DbSet<M3CommunityIndicator> M3CommunityIndicators { get; set; }

    public virtual DbSet<M3CommunityIndicatorAnswer> M3CommunityIndicatorAnswers { get; set; }

    public virtual DbSet<M3CommunityIndicatorNote> M3CommunityIndicatorNotes { get; set; }

    public virtual DbSet<M3CommunityLevelInitiative> M3CommunityLevelInitiatives { get; set; }

    public virtual DbSet<M3CommunityPartner> M3CommunityPartners { get; set; }

    public virtual DbSet<M3CommunityReportModified> M3CommunityReportModifieds { get; set; }

    public virtual DbSet<M3CommunityStrategy> M3CommunityStrategies { get; set; }

    public virtual DbSet<M3InitiativeAnswerType> M3InitiativeAnswerTypes { get; set; }

    public virtual DbSet<M3InitiativeCommunity> M3InitiativeCommunities { get; set; }

    public virtual DbSet<M3InitiativeDomain> M3InitiativeDomains { get; set; }

    public virtual DbSet<M3InitiativeDuration> M3InitiativeDurations { get; set; }

    public virtual DbSet<M3InitiativeIndicator> M3InitiativeIndicators { get; set; }

    public virtual DbSet<M3InitiativeIndicatorExport> M3InitiativeIndicatorExports { get; set; }

    public virtual DbSet<M3InitiativePartnerType> M3InitiativePartnerTypes { get; set; }

    public virtual DbSet<M3InitiativePartnershipType> M3InitiativePartnershipTypes { get; set; }

    public virtual DbSet<M3InitiativeProgress> M3InitiativeProgresses { get; set; }

    public virtual DbSet<M3InitiativeStatus> M3InitiativeStatuses { get; set; }

    public virtual DbSet<M3InitiativeStrategy> M3InitiativeStrategies { get; set; }

    public virtual DbSet<M3StrategyExport> M3StrategyExports { get; set; }

    public virtual DbSet<M3StrategyType> M3StrategyTypes { get; set; }

    public virtual DbSet<Maintenance> Maintenances { get; set; }

    public virtual DbSet<MonitoringLetterParagraph> MonitoringLetterParagraphs { get; set; }

    /// <summary>
    /// Another set named exactly like its entity type, so the same name resolution applies as for
    /// AgencyMonitoringDetails.
    /// </summary>
    public virtual DbSet<NewsAndNotes> NewsAndNotes { get; set; }

    public virtual DbSet<NewsAndNotesAttachment> NewsAndNotesAttachments { get; set; }

    public virtual DbSet<OldPassword> OldPasswords { get; set; }

    public virtual DbSet<OperatorType> OperatorTypes { get; set; }

    public virtual DbSet<OptInEmail> OptInEmails { get; set; }

    public virtual DbSet<OrganizationType> OrganizationTypes { get; set; }

    public virtual DbSet<OsAlertTimeFrame> OsAlertTimeFrames { get; set; }

    public virtual DbSet<OsAnswer> OsAnswers { get; set; }

    public virtual DbSet<OsCategory> OsCategories { get; set; }

    public virtual DbSet<OsDocType> OsDocTypes { get; set; }

    public virtual DbSet<OsDocTypeAnswer> OsDocTypeAnswers { get; set; }

    public virtual DbSet<OsDocTypeOther> OsDocTypeOthers { get; set; }

    public virtual DbSet<OsDocument> OsDocuments { get; set; }

    public virtual DbSet<OsDocumentType> OsDocumentTypes { get; set; }

    public virtual DbSet<OsDocumentationType> OsDocumentationTypes { get; set; }

    public virtual DbSet<OsDocumentationTypeGroup> OsDocumentationTypeGroups { get; set; }

    public virtual DbSet<OsDocumentationTypeGroupDocumentationType> OsDocumentationTypeGroupDocumentationTypes { get; set; }

    public virtual DbSet<OsGoal> OsGoals { get; set; }

    public virtual DbSet<OsHistory> OsHistories { get; set; }

    public virtual DbSet<OsNote> OsNotes { get; set; }

    public virtual DbSet<OsPermission> OsPermissions { get; set; }

    public virtual DbSet<OsStandard> OsStandards { get; set; }

    public virtual DbSet<OsStandardDocument> OsStandardDocuments { get; set; }

    public virtual DbSet<OsStandardDocumentationTypeAnswer> OsStandardDocumentationTypeAnswers { get; set; }

    public virtual DbSet<OsTransLog> OsTransLogs { get; set; }

    public virtual DbSet<OsTransType> OsTransTypes { get; set; }

    public virtual DbSet<Override> Overrides { get; set; }

    public virtual DbSet<OverrideHistory> OverrideHistories { get; set; }

    public virtual DbSet<OverviewRule> OverviewRules { get; set; }

    public virtual DbSet<Part> Parts { get; set; }

    public virtual DbSet<PdfItemNumber> PdfItemNumbers { get; set; }

    public virtual DbSet<ProductionPlan> ProductionPlans { get; set; }

    public virtual DbSet<QcLog> QcLogs { get; set; }

    public virtual DbSet<QcLogNote> QcLogNotes { get; set; }

    /// <summary>
    /// Here the property name QcSubjects differs from the entity class QC_SUBJECT. Code reaches
    /// these rows through context.QcSubjects while declaring variables as QC_SUBJECT, and the
    /// convention-based table name follows the property, not the class.
    /// </summary>
    public virtual DbSet<QC_SUBJECT> QcSubjects { get; set; }

    public virtual DbSet<QualityControlInspector> QualityControlInspectors { get; set; }

    /// <summary>
    /// Quarter1Submitted through Quarter4Submitted are four distinct entity types, each with its
    /// own set, so a query covering all four quarters has to read the four sets separately. One
    /// change tracker still covers all of them, so a single SaveChanges writes changes made to any
    /// of them together.
    /// </summary>
    public virtual DbSet<Quarter1Submitted> Quarter1Submitteds { get; set; }

    public virtual DbSet<Quarter2Submitted> Quarter2Submitteds { get; set; }

    public virtual DbSet<Quarter3Submitted> Quarter3Submitteds { get; set; }

    public virtual DbSet<Quarter4Submitted> Quarter4Submitteds { get; set; }

    public virtual DbSet<Question> Questions { get; set; }

    public virtual DbSet<QuestionNote> QuestionNotes { get; set; }

    public virtual DbSet<QuestionType> QuestionTypes { get; set; }

    public virtual DbSet<Report> Reports { get; set; }

    public virtual DbSet<ReportGrantNumber> ReportGrantNumbers { get; set; }

    public virtual DbSet<ReportType> ReportTypes { get; set; }

    public virtual DbSet<RiskAssessmentRange> RiskAssessmentRanges { get; set; }

    public virtual DbSet<Section> Sections { get; set; }

    public virtual DbSet<SectionCompleted> SectionCompleteds { get; set; }

    public virtual DbSet<SectionModified> SectionModifieds { get; set; }

    public virtual DbSet<SectionType> SectionTypes { get; set; }

    public virtual DbSet<SendBackItem> SendBackItems { get; set; }

    public virtual DbSet<SentReport> SentReports { get; set; }

    public virtual DbSet<TargetNumbersSubmitted> TargetNumbersSubmitteds { get; set; }

    public virtual DbSet<TransactionLog> TransactionLogs { get; set; }

    public virtual DbSet<TransactionMessage> TransactionMessages { get; set; }

    /// <summary>
    /// Like every set here, Users is a query root. A LINQ query on it runs against the database
    /// only when it is enumerated, for example by ToList or FirstOrDefault. Entities it returns are
    /// tracked by this instance unless the query uses AsNoTracking.
    /// </summary>
    public virtual DbSet<User> Users { get; set; }

    public virtual DbSet<UserAgreement> UserAgreements { get; set; }

    public virtual DbSet<UserAgreementInfo> UserAgreementInfos { get; set; }

    public virtual DbSet<UserBookmark> UserBookmarks { get; set; }

    public virtual DbSet<UserKeystoneLoginInformation> UserKeystoneLoginInformations { get; set; }

    public virtual DbSet<UserKeystoneLoginInformationWorkType> UserKeystoneLoginInformationWorkTypes { get; set; }

    public virtual DbSet<UserLogin> UserLogins { get; set; }

    public virtual DbSet<UserOptInEmail> UserOptInEmails { get; set; }

    public virtual DbSet<UserPermission> UserPermissions { get; set; }

    public virtual DbSet<UserType> UserTypes { get; set; }

    public virtual DbSet<UserWorkType> UserWorkTypes { get; set; }

    public virtual DbSet<Vehicle> Vehicles { get; set; }

    public virtual DbSet<VehicleDisposalReason> VehicleDisposalReasons { get; set; }

    public virtual DbSet<VehicleFundingSource> VehicleFundingSources { get; set; }

    public virtual DbSet<VehicleType> VehicleTypes { get; set; }

    /// <summary>
    /// The VW-prefixed sets, from VWAdminEmailRecipients to VWStandardsLastModified, are declared
    /// the same way as the other sets, and most of them share their name with their type. Reading
    /// them works like any other set, but whether their rows can be saved depends on how their
    /// types are mapped in the model.
    /// </summary>
    public virtual DbSet<VWAdminEmailRecipients> VWAdminEmailRecipients { get; set; }

    public virtual DbSet<VWCurrentBoardVacancies> VWCurrentBoardVacancies { get; set; }

    public virtual DbSet<VWInitiativeDetails> VWInitiativeDetails { get; set; }

    public virtual DbSet<VWOrganizationalEmailRecipients> VWOrganizationalEmailRecipients { get; set; }

    public virtual DbSet<VWReportSubmissionDates> VWReportSubmissionDates { get; set; }

    public virtual DbSet<VWStandardComplianceStatus> VWStandardComplianceStatuses { get; set; }

    /// <summary>
    /// Unlike VWStandardComplianceStatuses above it, this property keeps the type's
    /// singular-looking name VWStandardsLastModified without a plural suffix. Callers must use it
    /// exactly as spelled.
    /// </summary>
    public virtual DbSet<VWStandardsLastModified> VWStandardsLastModified { get; set; }

    public virtual DbSet<ValidationWarning> ValidationWarnings { get; set; }

    public virtual DbSet<Validator> Validators { get; set; }

    public virtual DbSet<WapBudgetAnswer> WapBudgetAnswers { get; set; }

    public virtual DbSet<WapBudgetCategory> WapBudgetCategories { get; set; }

    public virtual DbSet<WapBudgetColumn> WapBudgetColumns { get; set; }

    public virtual DbSet<WapBudgetInfo> WapBudgetInfos { get; set; }

    public virtual DbSet<WapBudgetItem> WapBudgetItems { get; set; }

    public virtual DbSet<WapBudgetItemDisabledColumn> WapBudgetItemDisabledColumns { get; set; }

    public virtual DbSet<WapBudgetSubmission> WapBudgetSubmissions { get; set; }

    public virtual DbSet<WorkPlanAllocation> WorkPlanAllocations { get; set; }

    public virtual DbSet<WorkPlanAllocationAgencyAmount> WorkPlanAllocationAgencyAmounts { get; set; }

    public virtual DbSet<WorkPlanContractInfo> WorkPlanContractInfos { get; set; }

    public virtual DbSet<WorkPlanSubmission> WorkPlanSubmissions { get; set; }

    /// <summary>
    /// A new entity type joins the context by adding a property of this form. The database must
    /// then have a matching table, for example through a migration, or queries against the new set
    /// fail at run time.
    /// </summary>
    public virtual DbSet<WorkType> WorkTypes { get; set; }

}
