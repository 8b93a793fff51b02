/*
 * Holds one agency's record, including contact and identifier fields, board sizes, assigned staff,
 * contract dates and the many per-agency collections, plus a few derived checks. IsPrivate turns
 * the numeric OrganizationType into a yes/no. IsReportingEntity tests a report id against the
 * FirstReportId to LastReportId window. GetLogoFilePath and GetLogoUrl build the logo's disk
 * folder and web address from AgencyId and LogoFileName. ContractExpired compares ContractEndDate
 * with the clock, and GetShortName picks a short label by work type; none of these methods changes
 * any property.
 */
using System;
using System.Collections.Generic;
using System.IO;

#nullable disable

namespace COPOSWeb.Repository
{
    public class Agency
    {
        /// <summary>
        /// Starts the listed collections as empty sets, so code can add to or count them on a newly
        /// created agency without a null check.
        /// </summary>
        public Agency()
        {
            AgencyCounties = new HashSet<AgencyCounty>();
            AgencySubContractors = new HashSet<AgencySubContractor>();
            AgencyWorkTypes = new HashSet<AgencyWorkType>();
            Alerts = new HashSet<Alert>();
            Answers = new HashSet<Answer>();
            BoardApprovals = new HashSet<BoardApproval>();
            BoardHistories = new HashSet<BoardHistory>();
            BoardMembers = new HashSet<BoardMember>();
            BoardVacancies = new HashSet<BoardVacancy>();
            KeyStaffs = new HashSet<KeyStaff>();
            LivingWageDefinitions = new HashSet<LivingWageDefinition>();
            M3CommunityDomains = new HashSet<M3CommunityDomain>();
            M3CommunityGeneralComments = new HashSet<M3CommunityGeneralComment>();
            M3CommunityIndicatorAnswers = new HashSet<M3CommunityIndicatorAnswer>();
            M3CommunityIndicatorNotes = new HashSet<M3CommunityIndicatorNote>();
            M3CommunityIndicators = new HashSet<M3CommunityIndicator>();
            M3CommunityLevelInitiatives = new HashSet<M3CommunityLevelInitiative>();
            M3CommunityPartners = new HashSet<M3CommunityPartner>();
            M3CommunityStrategies = new HashSet<M3CommunityStrategy>();
            OsAnswers = new HashSet<OsAnswer>();
            OsDocTypeAnswers = new HashSet<OsDocTypeAnswer>();
            OsDocTypeOthers = new HashSet<OsDocTypeOther>();
            OsDocuments = new HashSet<OsDocument>();
            OsHistories = new HashSet<OsHistory>();
            OsNotes = new HashSet<OsNote>();
            OsStandardDocumentationTypeAnswers = new HashSet<OsStandardDocumentationTypeAnswer>();
            OsTransLogs = new HashSet<OsTransLog>();
            Overrides = new HashSet<Override>();
            Quarter1Submitteds = new HashSet<Quarter1Submitted>();
            Quarter2Submitteds = new HashSet<Quarter2Submitted>();
            Quarter3Submitteds = new HashSet<Quarter3Submitted>();
            Quarter4Submitteds = new HashSet<Quarter4Submitted>();
            QuestionNotes = new HashSet<QuestionNote>();
            SectionCompleteds = new HashSet<SectionCompleted>();
            SectionModifieds = new HashSet<SectionModified>();
            TargetNumbersSubmitteds = new HashSet<TargetNumbersSubmitted>();
            TransactionLogs = new HashSet<TransactionLog>();
            UserKeystoneLoginInformations = new HashSet<UserKeystoneLoginInformation>();
            Users = new HashSet<User>();
            WorkPlanAllocationAgencyAmounts = new HashSet<WorkPlanAllocationAgencyAmount>();
            WapBudgetAnswers = new HashSet<WapBudgetAnswer>();
            WapBudgetSubmissions = new HashSet<WapBudgetSubmission>();
            WapBudgetInfos = new HashSet<WapBudgetInfo>();
            AgencyWapContractNumbers = new HashSet<AgencyWapContractNumber>();
        }

        public int AgencyId { get; set; }
        public string AgencyName { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Url { get; set; }
        public string AgencyExt { get; set; }
        public string AgencyPhone { get; set; }
        public string ContactPhone { get; set; }
        public DateTime? LastLogin { get; set; }
        public string Address2 { get; set; }
        public string CrisisPhone { get; set; }
        public string CrisisContact { get; set; }
        public string CrisisEmail { get; set; }
        public string Ein { get; set; }
        public string Duns { get; set; }
        public string Uei { get; set; }
        public string Sap { get; set; }
        /// <summary>
        /// Numeric code decoded by IsPrivate; OrganizationTypeNavigation holds the related
        /// OrganizationType record.
        /// </summary>
        public int? OrganizationType { get; set; }
        public string ZipExt { get; set; }
        public string Zip { get; set; }
        public bool? Disposed { get; set; }
        public int? Isid { get; set; }
        public int? RegionId { get; set; }
        public int? MaxBoardMembers { get; set; }
        public int? PublicBoardMembers { get; set; }
        public int? PrivateBoardMembers { get; set; }
        public int? LowIncomeBoardMembers { get; set; }
        /// <summary>
        /// Together with LastReportId, bounds the report ids for which IsReportingEntity returns
        /// true: a null value here means no report qualifies.
        /// </summary>
        public int? FirstReportId { get; set; }
        public int? LastReportId { get; set; }
        /// <summary>
        /// Labels returned by GetShortName, ShortText for work type 1 and WAPShortText for work
        /// type 2.
        /// </summary>
        public string ShortText { get; set; }
        public string WAPShortText { get; set; }
        public string NascspAgencyName { get; set; }
        /// <summary>
        /// Only a file name; GetLogoUrl appends it to the agency's logo folder, while
        /// GetLogoFilePath returns that folder without it.
        /// </summary>
        public string LogoFileName { get; set; }
        /// <summary>
        /// Ids of assigned users; Specialist, BackupSpecialist and WeatherizationMonitor below are
        /// the matching User records.
        /// </summary>
        public int? SpecialistId { get; set; }
        public int? BackupSpecialistId { get; set; }
        public int? WeatherizationMonitorId { get; set; }
        public int? BackupWeatherizationMonitor1Id { get; set; }
        public int? BackupWeatherizationMonitor2Id { get; set; }
        public string ContractNumber { get; set; }
        public DateTime? ContractStartDate { get; set; }
        /// <summary>
        /// Read by ContractExpired, where a null end date counts as expired.
        /// </summary>
        public DateTime? ContractEndDate { get; set; }
        public string Domains { get; set; }

        public virtual User BackupSpecialist { get; set; }
        public virtual OrganizationType OrganizationTypeNavigation { get; set; }
        public virtual User Specialist { get; set; }
        public virtual User WeatherizationMonitor { get; set; }
        public virtual ICollection<AgencyCounty> AgencyCounties { get; set; }
        public virtual ICollection<AgencySubContractor> AgencySubContractors { get; set; }
        public virtual ICollection<AgencyWorkType> AgencyWorkTypes { get; set; }
        public virtual ICollection<Alert> Alerts { get; set; }
        public virtual ICollection<Answer> Answers { get; set; }
        public virtual ICollection<BoardApproval> BoardApprovals { get; set; }
        public virtual ICollection<BoardHistory> BoardHistories { get; set; }
        public virtual ICollection<BoardMember> BoardMembers { get; set; }
        public virtual ICollection<BoardVacancy> BoardVacancies { get; set; }
        public virtual ICollection<KeyStaff> KeyStaffs { get; set; }
        public virtual ICollection<LivingWageDefinition> LivingWageDefinitions { get; set; }
        public virtual ICollection<M3CommunityDomain> M3CommunityDomains { get; set; }
        public virtual ICollection<M3CommunityGeneralComment> M3CommunityGeneralComments { get; set; }
        public virtual ICollection<M3CommunityIndicatorAnswer> M3CommunityIndicatorAnswers { get; set; }
        public virtual ICollection<M3CommunityIndicatorNote> M3CommunityIndicatorNotes { get; set; }
        public virtual ICollection<M3CommunityIndicator> M3CommunityIndicators { get; set; }
        public virtual ICollection<M3CommunityLevelInitiative> M3CommunityLevelInitiatives { get; set; }
        public virtual ICollection<M3CommunityPartner> M3CommunityPartners { get; set; }
        public virtual ICollection<M3CommunityStrategy> M3CommunityStrategies { get; set; }
        public virtual ICollection<OsAnswer> OsAnswers { get; set; }
        public virtual ICollection<OsDocTypeAnswer> OsDocTypeAnswers { get; set; }
        public virtual ICollection<OsDocTypeOther> OsDocTypeOthers { get; set; }
        public virtual ICollection<OsDocument> OsDocuments { get; set; }
        public virtual ICollection<OsHistory> OsHistories { get; set; }
        public virtual ICollection<OsNote> OsNotes { get; set; }
        public virtual ICollection<OsStandardDocumentationTypeAnswer> OsStandardDocumentationTypeAnswers { get; set; }
        public virtual ICollection<OsTransLog> OsTransLogs { get; set; }
        public virtual ICollection<Override> Overrides { get; set; }
        public virtual ICollection<QualityControlInspector> QualityControlInspectors { get; set; }
        public virtual ICollection<Quarter1Submitted> Quarter1Submitteds { get; set; }
        public virtual ICollection<Quarter2Submitted> Quarter2Submitteds { get; set; }
        public virtual ICollection<Quarter3Submitted> Quarter3Submitteds { get; set; }
        public virtual ICollection<Quarter4Submitted> Quarter4Submitteds { get; set; }
        public virtual ICollection<QuestionNote> QuestionNotes { get; set; }
        public virtual ICollection<SectionCompleted> SectionCompleteds { get; set; }
        public virtual ICollection<SectionModified> SectionModifieds { get; set; }
        public virtual ICollection<TargetNumbersSubmitted> TargetNumbersSubmitteds { get; set; }
        public virtual ICollection<TransactionLog> TransactionLogs { get; set; }
        public virtual ICollection<UserKeystoneLoginInformation> UserKeystoneLoginInformations { get; set; }
        public virtual ICollection<User> Users { get; set; }
        public virtual ICollection<WorkPlanAllocationAgencyAmount> WorkPlanAllocationAgencyAmounts { get; set; }
        public virtual ICollection<WapBudgetAnswer> WapBudgetAnswers { get; set; }
        public virtual ICollection<WapBudgetSubmission> WapBudgetSubmissions { get; set; }
        public virtual ICollection<WapBudgetInfo> WapBudgetInfos { get; set; }
        public virtual ICollection<AgencyWapContractNumber> AgencyWapContractNumbers { get; set; }

        /// <summary>
        /// Private when no type is set or the code is 1 or 3, and not private for 2 or 4; any other
        /// code, such as 5, reaches the NotImplementedException, so a new organization type needs a
        /// branch here before any agency uses it.
        /// </summary>
        public bool IsPrivate
        {
            get
            {
                if (!OrganizationType.HasValue)
                    return true;

                if (OrganizationType.Value == 1 || OrganizationType.Value == 3)
                    return true;

                if (OrganizationType.Value == 2 || OrganizationType.Value == 4)
                    return false;

                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Tests whether reportId lies in the closed range FirstReportId..LastReportId. With
        /// FirstReportId 3 and LastReportId 7, reports 3 and 7 pass and 2 and 8 fail; with
        /// LastReportId null or 0, report 50 passes. A null reportId or null FirstReportId gives
        /// false.
        /// </summary>
        public bool IsReportingEntity(int? reportId)
        {
            if (!reportId.HasValue)
                return false;

            // The HasValue test must come first: comparing with a null FirstReportId yields false,
            // which would otherwise let every report through.
            if (!FirstReportId.HasValue || reportId < FirstReportId)
                return false;

            // A LastReportId of 0 is handled like null, leaving the range open at the top.
            if (LastReportId != null && LastReportId != 0 && reportId > LastReportId)
                return false;

            return true;
        }

        /// <summary>
        /// Returns the logo folder under root/wwwroot/Uploads/Agency_Logos, not a file path: root
        /// "/app" and AgencyId 12 give /app/wwwroot/Uploads/Agency_Logos/12, joined with the
        /// platform separator. AgencyId 0 gets "", which callers must check before touching the
        /// disk.
        /// </summary>
        public string GetLogoFilePath(string root)
        {
            if (AgencyId == 0)
                return "";

            return Path.Combine(root, "wwwroot", "Uploads", "Agency_Logos", AgencyId.ToString());
        }

        /// <summary>
        /// Builds the site-relative address matching GetLogoFilePath's folder plus LogoFileName:
        /// AgencyId 12 with logo.png gives /Uploads/Agency_Logos/12/logo.png. A zero id or a
        /// missing or empty file name returns "", so views can test for "" to skip the image.
        /// </summary>
        public string GetLogoUrl()
        {
            if (AgencyId == 0 || LogoFileName == null || LogoFileName == "")
                return "";

            return "/Uploads/Agency_Logos/" + AgencyId.ToString() + "/" + LogoFileName;
        }

        /// <summary>
        /// Expired when no end date is stored or the end date is before the current local time.
        /// Because DateTime.Now includes the time of day, an end date stored at midnight counts as
        /// expired for all of that day.
        /// </summary>
        public bool ContractExpired()
        {
            if (!ContractEndDate.HasValue)
                return true;

            if (ContractEndDate < DateTime.Now)
                return true;

            return false;
        }

        /// <summary>
        /// The result is never null: null labels become "", and any id other than 1 or 2, such as
        /// 3, also returns "".
        /// </summary>
        public string GetShortName(int workTypeId)
        {
            switch (workTypeId)
            {
                case 1:
                    return ShortText ?? "";

                case 2:
                    return WAPShortText ?? "";

                default:
                    return "";
            }
        }
    }
}
