/*
 * Two lists of last-modified records. The section list keeps part and section names with their
 * order numbers, plus the user, quarter and timestamp. The initiative list keeps separate nullable
 * details and report timestamps, each with the name of who made the change.
 */
using COPOSWeb.Enums;

namespace COPOSWeb.Repository.ViewModel.SectionModificationDates
{
    public class SectionModificationDatesViewModel
    {
        public List<SectionLastModifiedViewModel> SectionLastModifieds { get; set; }
        public List<InitiativeLastModifiedViewModel> InitiativeLastModifieds { get; set; }
    }

    public class SectionLastModifiedViewModel
    {
        public string PartName { get; set; }
        public int PartOrder { get; set; }
        public string SectionName { get; set; }
        public int SectionOrder { get; set; }
        public string UserName { get; set; }
        public ReportQuarter Quarter { get; set; }
        public string QuarterText { get; set; }
        /// <summary>
        /// Non-nullable, unlike the initiative timestamps, so every section row carries a date.
        /// </summary>
        public DateTime LastModified { get; set; }
    }

    public class InitiativeLastModifiedViewModel
    {
        public string InitiativeName { get; set; }
        public DateTime? DetailsLastModified { get; set; }
        public string DetailsLastModifiedBy { get; set; }
        public DateTime? ReportLastModified { get; set; }
        public string ReportLastModifiedBy { get; set; }
    }
}
