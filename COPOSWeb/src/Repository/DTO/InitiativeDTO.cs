/*
 * Carries a full initiative record: its ids, agency, report, creator and save details, and flags
 * for funding kinds. It also holds the problem, goal, impact and lesson text, the chosen
 * community, duration, partnership type, progress and status, and lists of domains, partners,
 * indicators and strategies.
 */
using System;
using System.Collections.Generic;

namespace COPOSWeb.Repository.DTO
{
    public class InitiativeDTO
    {
        public int InitiativeId { get; set; }
        /// <summary>
        /// OverridesInitiativeId and the nullable IsOverrideInitiative tie an override initiative
        /// to another initiative by id.
        /// </summary>
        public int? OverridesInitiativeId { get; set; }
        public bool? IsOverrideInitiative { get; set; }
        public int AgencyId { get; set; }
        public string AgencyName { get; set; }
        public string? LoggedInUserName { get; set; }
        public string ReportName { get; set; }
        public bool DetailsValid { get; set; }
        public DateTime? DetailsLastSaved { get; set; }
        public string? DetailsLastSavedBy { get; set; }
        public bool NonReportable { get; set; }
        public bool Disposed { get; set; }
        public int? CreatedById { get; set; }
        public int ReportId { get; set; }
        /// <summary>
        /// StartingReportId is carried separately from ReportId and may be null.
        /// </summary>
        public int? StartingReportId { get; set; }
        public string InitiativeName { get; set; }
        public bool? IncludesCsbgFunds { get; set; }
        public bool? IncludesCaresFunds { get; set; }
        public bool? IncludesDisasterSupplementalFunds { get; set; }
        public DateTime? StartDate { get; set; }
        public int ProjectYear { get; set; }
        public string Problem { get; set; }
        public string Goal { get; set; }
        /// <summary>
        /// The lists and nested objects have no initializers, so each is null until assigned.
        /// </summary>
        public List<InitiativeDomainDTO> Domains { get; set; }
        public InitiativeCommunityDTO Community { get; set; }
        public InitiativeDurationDTO Duration { get; set; }
        public string? DurationNarrative { get; set; }
        public InitiativePartnershipTypeDTO PartnershipType { get; set; }
        public List<InitiativePartnerDTO> Partners { get; set; }
        public string? PartnerNarrative { get; set; }
        public InitiativeProgressDTO Progress { get; set; }
        public string Impact { get; set; }
        public InitiativeStatusDTO Status { get; set; }
        public string Lesson { get; set; }
        public List<InitiativeIndicatorDTO> Indicators { get; set; }
        public List<InitiativeStrategyDTO> Strategies { get; set; }
        /// <summary>
        /// A precomputed flag; nothing in this class derives it.
        /// </summary>
        public bool CanBeDisposed { get; set; }
    }
}
