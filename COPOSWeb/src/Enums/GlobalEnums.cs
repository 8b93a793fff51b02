/*
 * Gathers the application's enumerations in one namespace, most groups headed by a comment naming
 * a model file. Most members have explicit integer values starting at 1, so default(T), which is
 * 0, names no member of those types. ReportQuarter, QuestionTypeEnum and TransactionType define a
 * 0 member, InitiativeAnswerType starts at 2, and NoteType has no explicit values. Because enums
 * convert to and from int by cast, the written numbers, not the line order, fix each value:
 * reordering members changes nothing, while renumbering changes what any int conversion yields.
 */
namespace COPOSWeb.Enums
{
    //MonitoringLetter.cs
    public enum MonitoringLetterParagraphOrder  { Beginning = 1, Middle = 2, End = 3 }

    //Agency.cs
    public enum OrganizationTypeEnum { PrivateCAA = 1, PublicCAA = 2, PrivateNonCAA = 3, PublicNonCAA = 4 }
    /// <summary>
    /// With no 0 member, an AgencyMonitoringType field left at its default holds 0, and
    /// Enum.IsDefined reports that as undefined.
    /// </summary>
    public enum AgencyMonitoringType { OnSite = 1, Desk = 2 }
    public enum AgencyMonitoringReason { ThreeYear = 1, HighRisk = 2, MediumRisk = 3, CriticalIssue = 4 }
    /// <summary>
    /// Values rise with severity, so enum comparison works on them: High &gt; Medium is true
    /// because 3 &gt; 2.
    /// </summary>
    public enum AgencyMonitoringRiskLevel { Low = 1, Medium = 2, High = 3 }
    /// <summary>
    /// None is 1, so "no action" has to be tested against None, not 0.
    /// </summary>
    public enum AgencyMonitoringActionRequired { None = 1, Letter = 2, CorrectiveActionPlan = 3 }
    /// <summary>
    /// Five contiguous steps, so status + 1 gives the next listed name, but Completed + 1 is 6,
    /// which names nothing.
    /// </summary>
    public enum AgencyMonitoringStatus { MonitoringNeeded = 1, RespondToAgency = 2, PendingAgencyResponse = 3, AcceptAgencyResponse = 4, Completed = 5 }
    /// <summary>
    /// The only two members; any other int cast to this type is undefined.
    /// </summary>
    public enum AgencyExportIdentifierType { DUNS = 1, UEI = 2 }

    //RACT.cs
    public enum AlertType { GenericAlert = 1, MelbenexOsAlert = 2, AgencyOsAlert = 3, ExecutiveDirectorOverrideAlert = 4, AgencyWorkPlanAvailableAlert = 5, AgencySendBackReviewNeeded = 6, MelbenexOverrideRecieved = 7, AgencyWorkPlanReturned = 8, MelbenexWorkPlanSubmitted = 9, AgencyOsTimeframeAlert = 10, MelbenexDiscretionaryRequestSubmitted = 11, MelbenexAgencyQuestionnaireSubmitted = 12, AgencyQuestionnaireReturned = 13, AgencyDiscretionaryRequestReturned = 14, AgencyOverrideReturned = 15, MelbenexEquipmentDisposalRequestSubmitted = 16, AgencyEquipmentDisposalRequestReturned = 17, MelbenexVehicleDisposalRequestSubmitted = 18, AgencyVehicleDisposalRequestReturned = 19 }

    //AgencyQuestionnaireQuestion.cs
    public enum AgencyQuestionnaireQuestionType
    {
        /// <summary>
        /// Values run 1 to 16 with no gaps; the line starting with a comma continues the same list,
        /// so the next unused value is 17.
        /// </summary>
        TextareaNarrative = 1, TextboxNarrative = 2, YesNo = 3, YesNoNa = 4, CheckboxList = 5, YesNoNaList = 6, DateList = 7, SectionHeader = 8, SectionSubHeader = 9, TextboxInteger = 10, Date = 11, Information = 12, YesNoList = 13
        , CheckboxListAllRequired = 14, FileMultiple = 15, FuelPrices = 16
    }

    /// <summary>
    /// RequiredIfYes, RequiredIfNo and RequiredIfNa (3, 4, 5) match Yes, No and NotApplicable in
    /// AgencyQuestionnaireYesNoNotApplicableAnswer (1, 2, 3) by position only, so a direct cast
    /// between the two enums does not map Yes to RequiredIfYes.
    /// </summary>
    public enum AgencyQuestionnaireFollowUpRequiredType { NotRequired = 1, AlwaysRequired = 2, RequiredIfYes = 3, RequiredIfNo = 4, RequiredIfNa = 5, RequiredIfAnswerIsPresent = 6, RequiredIfIntegerAnswerIsNonZero = 7, RequireAtLeastOneFollowUpStringAnswer = 8 }
    /// <summary>
    /// None is 1, not 0, so a default field holds an undefined 0 rather than None.
    /// </summary>
    public enum AgencyQuestionnaireValidationType { None = 1, FutureDateIncludeToday = 2, FutureDateExcludeToday = 3, PastDateIncludeToday = 4, PastDateExcludeToday = 5 }
    /// <summary>
    /// Seven members numbered 1 to 7.
    /// </summary>
    public enum AgencyQuestionnaireImportedAnswerType { AgencyName = 1, ContractNumber = 2, ProgramSpecialist = 3, SubmissionDate = 4, CompletedBy = 5, BoardChair = 6, CountiesServed = 7 }

    //AgencyQuestionnaireStatus.cs
    public enum AgencyQuestionnaireStatusEnum { InProgress = 1, Submitted = 2, SentBack = 3, Accepted = 4 }

    //AgencyQuestionnaireYesNoNotApplicableAnswer.cs
    public enum AgencyQuestionnaireYesNoNotApplicableAnswer { Yes = 1, No = 2, NotApplicable = 3 }

    //BannerMessageType.cs
    public enum BannerMessageTypeEnum { Informational = 1, Warning = 2, Critical = 3 }

    //BlastEmailRecipientType.cs
    public enum BlastEmailRecipientTypeEnum { Director = 1, LocalAdmin = 2, User = 3, SystemAdmin = 4, ProgramSpecialist = 5, PromotedAdmin = 6, WapMonitor = 7, WapAdmin = 8, Supervisor = 9 }

    //Board.cs
    public enum BoardSector { Public = 1, Private = 2, LowIncome = 3 }

    //ReportIntegrityResult.cs
    public enum ReportIntegrityStatus { Ok = 1, Review = 2, ExplainOrUpdate = 3, UpdateRequired = 4, NotApplicable = 5 }

    //ReportQuestionConfigQuarterEnum.cs, QuarterlyReportIntegrityConfigQuestionBase.cs
    public enum QuestionTypeEnum { Target = 0, First = 1, Second = 2, Third = 3, Fourth = 4, None = 5, GenericCheckboxList = 6 }
    /// <summary>
    /// None is 1 here but 5 in QuestionTypeEnum, so the two None members share no integer.
    /// </summary>
    public enum ArithmeticOperatorEnum { None = 1, Plus = 2, Minus = 3, Divide = 4, Multiply = 5 }
    /// <summary>
    /// And is 1 and Or is 2; a default 0 is neither.
    /// </summary>
    public enum LogicalOperatorEnum { And = 1, Or = 2 }
    /// <summary>
    /// The inclusive forms (4 and 5) are numbered after EqualTo (3), so no fixed offset pairs a
    /// strict operator with its inclusive form.
    /// </summary>
    public enum ComparisonOperator { LessThan = 1, GreaterThan = 2, EqualTo = 3, LessThanOrEqualTo = 4, GreaterThanOrEqualTo = 5 }

    //DiscretionaryRequestGoalMetAnswer.cs
    public enum DiscretionaryRequestGoalMetanswer { Met = 1, InProgress = 2, NotMet = 3 }

    //DiscretionaryRequestQuestion.cs
    public enum DiscretionaryRequestQuestionType { IdentifiedNeeds = 1, Goals = 2, Narrative = 3 }

    //DiscretionaryRequesst.cs
    public enum DiscretionaryRequestStatus { InProgress = 1, Submitted = 2, SentBack = 3, Processed = 4 }

    //Report.cs
    public enum ReportQuarter { Target = 0, First = 1, Second = 2, Third = 3, Fourth = 4 }

    //ReportViewType.cs
    public enum SectionTypeEnum { Matrix = 1, Narrative = 3 }

    //TransactionType.cs
    public enum TransactionType
    {
        /// <summary>
        /// Unset is 0, so a TransactionType left at its default reads as Unset; the other members
        /// run 1 to 39 with no gaps.
        /// </summary>
        Unset = 0,
        Deactivated = 1,
        Reactivated = 2,
        Deleted = 3,
        Restored = 4,
        NoLongerWithin90Days = 5,
        FailedLoginAttempts = 6,
        PasswordReset = 7,
        UserCreated = 8,
        UserTypeChanged = 9,
        /// <summary>
        /// Submit and unsubmit codes have no single offset: targets, six-month and twelve-month
        /// actuals submit at 10 to 12 and unsubmit at 13 to 15, three apart.
        /// </summary>
        TargetNumbersSubmitted = 10,
        SixMonthActualsSubmitted = 11,
        TwelveMonthActualsSubmitted = 12,
        TargetNumbersUnsubmitted = 13,
        SixMonthActualsUnsubmitted = 14,
        TwelveMonthActualsUnsubmitted = 15,
        PasswordChanged = 16,
        NoLongerWithin10DaysOfReactivation = 17,
        /// <summary>
        /// Each quarter's pair is adjacent instead, e.g. FirstQuarter 18 and 19, FourthQuarter 24
        /// and 25.
        /// </summary>
        FirstQuarterActualsSubmitted = 18,
        FirstQuarterActualsUnsubmitted = 19,
        SecondQuarterActualsSubmitted = 20,
        SecondQuarterActualsUnsubmitted = 21,
        ThirdQuarterActualsSubmitted = 22,
        ThirdQuarterActualsUnsubmitted = 23,
        FourthQuarterActualsSubmitted = 24,
        FourthQuarterActualsUnsubmitted = 25,
        /// <summary>
        /// Self-assessment follows the adjacent pattern, 26 and 27.
        /// </summary>
        SelfAssessmentSubmitted = 26,
        SelfAssessmentUnsubmitted = 27,
        VisitedPage = 28,
        /// <summary>
        /// Added and removed pairs are adjacent, KeyStaff 29 and 30, BoardMember 31 and 32, while
        /// their Restored codes come later at 38 and 37.
        /// </summary>
        KeyStaffAdded = 29,
        KeyStaffRemoved = 30,
        BoardMemberAdded = 31,
        BoardMemberRemoved = 32,
        BoardMemberStartTerm = 33,
        BoardMemberEndTerm = 34,
        BoardMemberDataChanged = 35,
        KeyStaffDataChanged = 36,
        BoardMemberRestored = 37,
        KeyStaffRestored = 38,
        /// <summary>
        /// The highest value, 39.
        /// </summary>
        NeverLoggedIn = 39
    }

    //OptInEmailEnum.cs
    public enum OptInEmailEnum { Discretionary = 1, MonitoringResponse = 2, QuestionsComments = 3, MonthlyReports = 4, NewUserRequest = 5 }

    //OSComplianceReportType.cs
    public enum OsComplianceReportType { All = 1, PrivateStandards = 2, PublicStandards = 3, PrivateStandardsSortedByNumberMet = 4, PublicStandardsSortedByNumberMet = 5, ExecutiveDirectorComplianceReport = 6 }

    //DocumentationGroupValidation.cs
    public enum DocumentationGroupValidationType { AllGroupsTrue = 1, AtLeastOneGroupTrue = 2, ExactlyOneGroupWithTypesAndTrue = 3 }

    //DocumentationValidation.cs
    public enum DocumentationValidationType { MustSelectAll = 1, MustSelectAtLeastOne = 2, MustSelectExactlyOne = 3 }

    //ReportSection.cs
    public enum GroupTypeEnum { Questions = 1, Headings = 2, Advanced = 3 }
    /// <summary>
    /// Six headings numbered 1 to 6 with no gaps.
    /// </summary>
    public enum HeadingTypeEnum { AdditionalIndicator = 1, Acheiving = 2, Enrolled = 3, PercentAcheiving = 4, TargetAccuracy = 5, YearToYearVariance = 6 }
    /// <summary>
    /// The values are 1, 2, 3 and then 7 for CheckBox, so 4 to 6 name nothing and Text + 1 does not
    /// give CheckBox.
    /// </summary>
    public enum AnswerTypeEnum { Percent = 1, Integer = 2, Text = 3, CheckBox = 7 }

    //OSDocumentStatus.cs
    public enum OsDocumentStatus { PendingAssignment = 1, Assigned = 2, InProgress = 3, Unassigned = 4 }

    //OverRideType.cs
    public enum OverrideStatus { Inactive = 1, Active = 2, PendingMelbenexReview = 3, Approved = 5 }

    //OSTransaction.cs
    public enum OSTransactionType { ApproveStandard = 1, UnapproveStandard = 2, MetStatusChange = 3, DateOfComplianceChange = 4, ExecutiveDirectorInitialsChange = 5, AddDocument = 6, RemoveDocument = 7, AddNote = 8, DeleteNote = 9, UpdateNote = 10, UpdateDocumentReference = 11 }

    /// <summary>
    /// No explicit numbers, so Targeting is 0 and YearToYear is 1; default(NoteType) is Targeting,
    /// and a member inserted before YearToYear would shift its value.
    /// </summary>
    public enum NoteType { Targeting, YearToYear }
    //Initiatives
    public enum InitiativeStatus { Active = 1, EndedEarly = 2, EndedAsPlanned = 3, CompletedStillDeliveringValue = 4 }

    /// <summary>
    /// Six members, 1 to 6, with Other last.
    /// </summary>
    public enum InitiativePartnerType { EducationalInstitutions = 1, CommunityBasedOrganizations = 2, FaithBasedOrganizations = 3, PrivateSector = 4, PublicSecotr = 5, Other = 6 }
    public enum InitiativePartnerShipType { Independent = 1, CoreOrganizer = 2, MultiplePartners = 3 }

    public enum InitiativeIndicatorType
    {
        /// <summary>
        /// Nine members numbered 1 to 9 across both lines.
        /// </summary>
        Employment = 1, EducationAndCognitiveDevelopment = 2, InfrastructureAndAssetBuilding = 3, Housing = 4
        , HealthAndSocial = 5, CommunitySupport = 6, EmergencyManagement = 7, CivicEngagementGoal2 = 8, CivicEngagementGoal3 = 9
    }

    /// <summary>
    /// Shares Employment 1 and EducationAndCognitiveDevelopment 2 with InitiativeIndicatorType, but
    /// Housing is 6 here and 4 there, so a cast from this enum turns Housing into CommunitySupport.
    /// </summary>
    public enum InitiativeDomain { Employment = 1, EducationAndCognitiveDevelopment = 2, IncomeInfrastuctureAssetBuilding = 3, HealthAndSocialBehavioralDevelopment = 4, CivicEngagementCommunityInvolvement = 5, Housing = 6 }
    /// <summary>
    /// Other is 8, the highest value.
    /// </summary>
    public enum InitiativeCommunity { Neighborhood = 1, City = 2, SchoolDistrict = 3, County = 4, ServiceArea = 5, State = 6, Region = 7, Other = 8 }
    /// <summary>
    /// Three stages numbered 1 to 3 in the listed order, so comparing values orders them from
    /// NoOutcomes to FinalOutcomes.
    /// </summary>
    public enum InitiativeProgress { NoOutcomes = 1, InterimOutcomes = 2, FinalOutcomes = 3 }

    /// <summary>
    /// Starts at 2, so neither 0 nor 1 names a member; the six values run 2 to 7 with no gaps.
    /// </summary>
    public enum InitiativeAnswerType { Target = 2, ActualResult = 3, PerformanceTargetAccuracy = 4, Baseline = 5, ExpectedChange = 6, ActualChange = 7 }
}
