/*
 * Holds dashboard data for one report year. A top-level model collects counts per agency, per
 * category, per partner type, and per duration and year, each as a list of small row classes
 * defined alongside it. Each row pairs a name, or an id and a year, with a count. None of the
 * classes computes anything, so totals and ordering come from whatever fills them.
 */
using COPOSWeb.Repository.DTO;
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.InitiativeDashboard
{
    public class InitiativeDashboardViewModel
    {
        public int ReportYear { get; set; }

        public List<InitiativesPerAgencyViewModel> InitiativesPerAgency { get; set; }

        public List<InitiativesPerCategoryViewModel> InitiativesPerCategory { get; set; }

        public List<IndicatorsPerCategoryViewModel> IndicatorsPerCategory { get; set; }

        public List<InitiativesPerPartnerTypeViewModel> InitiativesPerPartnerType { get; set; }

        public List<InitiativesByDurationAndYearViewModel> InitiativesByDurationAndYear { get; set; }

        /// <summary>
        /// MinYear and MaxYear are independent ints with no check that MinYear is not greater than
        /// MaxYear, and both default to 0 when unset.
        /// </summary>
        public int MaxYear { get; set; }

        public int MinYear { get; set; }

        public List<InitiativeDurationDTO> Durations { get; set; }
    }

    public class InitiativesPerAgencyViewModel
    {
        public string AgencyName { get; set; }

        public string AgencyShortName { get; set; }

        public int NumInitiatives { get; set; }
    }

    public class InitiativesPerCategoryViewModel
    {
        public string CategoryName { get; set; }

        public string CategoryShortName { get; set; }

        public int NumInitiatives { get; set; }
    }

    public class IndicatorsPerCategoryViewModel
    {
        public string CategoryName { get; set; }

        public string CategoryShortName { get; set; }

        public int NumIndicators { get; set; }
    }

    public class InitiativesPerPartnerTypeViewModel
    {
        public string PartnerTypeName { get; set; }

        public string PartnerTypeShortName { get; set; }

        public int NumInitiatives { get; set; }
    }

    /// <summary>
    /// Unlike the other row classes, this row carries no name text: DurationId is a bare int paired
    /// with a Year.
    /// </summary>
    public class InitiativesByDurationAndYearViewModel
    {
        public int DurationId { get; set; }

        public int Year { get; set; }

        public int NumInitiatives { get; set; }
    }
}
