/*
 * Carries the current and previous report for a report migration view, with the previous report's
 * parts, its initiatives that lack a selected status, and flags for whether it has work plan or
 * agency questionnaire content.
 */
using COPOSWeb.Repository.DTO;
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.ReportMigration
{
    public class ReportMigrationViewModel
    {
        public ReportDTO Report { get; set; }

        public ReportDTO PreviousReport { get; set; }

        public List<PartDTO> PreviousReportParts{ get; set; }

        public List<InitiativeDTO> PreviousReportInitiativesWithoutSelectedStatus { get; set; }

        public bool PreviousReportHasWorkPlanContent { get; set; }

        public bool PreviousReportHasAgencyQuestionnaireContent { get; set; }
    }
}
