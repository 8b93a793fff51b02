/*
 * Work plans split into submitted, processed and in-progress lists. All three use one row type
 * holding the agency, program specialist, status, processor, submission date and a list of past
 * submission documents.
 */
using System;
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.WorkPlan
{
    public class ReviewAgencyWorkPlansViewModel
    {
        public List<WorkPlanViewModel> SubmittedWorkPlans { get; set; }
        public List<WorkPlanViewModel> ProcessedWorkPlans { get; set; }
        public List<WorkPlanViewModel> InProgressWorkPlans { get; set; }

        public string PlanName { get; set; }
    }

    public class WorkPlanViewModel
    {
        public string AgencyName { get; set; }
        public string AgencyFullName { get; set; }
        public int AgencyId { get; set; }
        public string ProgramSpecialistName { get; set; }
        public DateTime? SubmissionDate { get; set; }
        public string Status { get; set; }
        public bool Started { get; set; }
        public string ProcessorName { get; set; }
        public List<WorkPlanDocumentViewModel> PastSubmissions { get; set; }
    }

    public class WorkPlanDocumentViewModel
    {
        /// <summary>
        /// Nullable, so a past submission document can have no upload date.
        /// </summary>
        public DateTime? UploadDate { get; set; }
        public int DocumentId { get; set; }
    }
}
