/*
 * Shapes an initiative highlights report as a list of per-agency initiative rows plus report-wide
 * totals. The totals are separate int fields, one for each indicator category and partner kind.
 * The rows hold lists of indicator and partner type ids, while the totals are plain counts.
 * Nothing here ties a total to the rows, so the code that fills the model must keep them
 * consistent.
 */
using System;
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.InitiativeHighlights
{
    public class AgencyInitiativeViewModel
    {
        public int AgencyId { get; set; }

        /// <summary>
        /// HasInitiatives is stored apart from InitiativeId, so a reader should check this flag
        /// rather than infer it from InitiativeId being 0.
        /// </summary>
        public bool HasInitiatives { get; set; }

        public string AgencyName { get; set; }

        public string AgencyShortName { get; set; }

        public int InitiativeId { get; set; }

        public string InitiativeName { get; set; }

        /// <summary>
        /// StartDate is nullable, so a row may carry no start date at all.
        /// </summary>
        public DateTime? StartDate { get; set; }

        public string Status { get; set; }

        /// <summary>
        /// The indicator and partner type ids are kept as int lists that stay null when unassigned.
        /// </summary>
        public List<int> UltimateIndicatorTypeIds { get; set; }

        public string Progress { get; set; }

        public List<int> PartnerTypeIds { get; set; }

        public string Community { get; set; }

        public string QuestionsWithNoResponse { get; set; }

        public List<int> ReportIndicatorTypeIds { get; set; }
    }

    public class InitiativeHighlightsViewModel
    {
        public string ReportName { get; set; }

        public List<AgencyInitiativeViewModel> Initiatives { get; set; }

        public int TotalEmploymentUltimateIndicators { get; set; }

        public int TotalEducationUltimateIndicators { get; set; }

        public int TotalInfrastructureUltimateIndicators { get; set; }

        public int TotalHousingUltimateIndicators { get; set; }

        public int TotalHealthUltimateIndicators { get; set; }

        public int TotalCommunityUltimateIndicators { get; set; }

        public int TotalEmergencyUltimateIndicators { get; set; }

        public int TotalCivicUltimateIndicators { get; set; }

        public int TotalEducationPartners { get; set; }

        public int TotalCommunityPartners { get; set; }

        public int TotalPrivatePartners { get; set; }

        public int TotalPublicPartners { get; set; }

        public int TotalFaithPartners { get; set; }

        public int TotalOtherPartners { get; set; }

        public int TotalNonePartners { get; set; }

        public int TotalEmploymentReportIndicators { get; set; }

        public int TotalEducationReportIndicators { get; set; }

        public int TotalInfrastructureReportIndicators { get; set; }

        public int TotalHousingReportIndicators { get; set; }

        public int TotalHealthReportIndicators { get; set; }

        public int TotalCommunityReportIndicators { get; set; }

        public int TotalEmergencyReportIndicators { get; set; }

        public int TotalCivicReportIndicators { get; set; }
    }
}
