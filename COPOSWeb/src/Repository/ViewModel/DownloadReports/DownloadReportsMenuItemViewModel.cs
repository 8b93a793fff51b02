namespace COPOSWeb.Repository.ViewModel.DownloadReports
{
    public class DownloadReportsMenuItemViewModel
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string OptionsListElementName { get; set; }

        /// <summary>
        /// Null when the menu item is not tied to a single report.
        /// </summary>
        public int? ReportId { get; set; }

        public bool IsFullAggregateReport { get; set; }

        /// <summary>
        /// SectionId and PartId are nullable so an item can target a whole report, a part, or a
        /// single section.
        /// </summary>
        public int? SectionId { get; set; }
        public int? PartId { get; set; }

        /// <summary>
        /// FNPI Work Plan report.
        /// </summary>
        public int? InitiativeId { get; set; }

        /// <summary>
        /// Is a work plan report?
        /// </summary>
        public bool IsWorkPlan { get; set; }

        /// <summary>
        /// User clicked "Full" for this report.
        /// </summary>
        public bool FullReport { get; set; }

        /// <summary>
        /// User clicked "Blank" for this report.
        /// </summary>
        public bool BlankReport { get; set; }

        /// <summary>
        /// User clicked "Help" for this report.
        /// </summary>
        public bool HelpReport { get; set; }

        /// <summary>
        /// User clicked "Year to Year" for this report.
        /// </summary>
        public bool YtyReport { get; set; }

        /// <summary>
        /// User clicked "Progress Report" for this report.
        /// </summary>
        public bool ProgressReport { get; set; }

        /// <summary>
        /// User clicked "Full" for Module 3 for this report.
        /// </summary>
        public bool Module3Full { get; set; }

        /// <summary>
        /// User clicked "A" for Module 3 for this report.
        /// </summary>
        public bool Module3A { get; set; }

        /// <summary>
        /// User clicked "B" for Module 3 for this report.
        /// </summary>
        public bool Module3B { get; set; }

        /// <summary>
        /// User clicked "Full" for work plan for this report.
        /// </summary>
        public bool FullWorkPlan { get; set; }

        /// <summary>
        /// User clicked "Blank" for work plan for this report.
        /// </summary>
        public bool BlankWorkPlan { get; set; }

        /// <summary>
        /// User clicked "CAP" for work plan for this report.
        /// </summary>
        public bool CommunityActionPlan { get; set; }

        /// <summary>
        /// User clicked "Budget" for work plan for this report.
        /// </summary>
        public bool WorkPlanBudget { get; set; }

        /// <summary>
        /// User clicked "Agency Questionnaire" for Organizational Standards for this report.
        /// </summary>
        public bool AgencyQuestionnaire { get; set; }
        
        /// <summary>
        /// User clicked "Blank Agency Questionnaire" for Organizational Standards for this report.
        /// </summary>
        public bool BlankAgencyQuestionnaire { get; set; }

        /// <summary>
        /// Is a production plan report?
        /// </summary>
        public bool IsProductionPlan { get; set; }

        /// <summary>
        /// User clicked "Full" for production plan for this report.
        /// </summary>
        public bool FullProductionPlan { get; set; }

        /// <summary>
        /// User clicked "Blank" for production plan for this report.
        /// </summary>
        public bool BlankProductionPlan { get; set; }

        /// <summary>
        /// User clicked "Budget" for production plan for this report.
        /// </summary>
        public bool ProductionPlanBudget { get; set; }

        /// <summary>
        /// If the user clicked "Full" or "Budget" for production plan for this report, this is the ID of 
        /// the production plan.
        /// </summary>
        public int ProductionPlanId { get; set; }

        /// <summary>
        /// Is an additional funding report?
        /// </summary>
        public bool IsAdditionalFunding { get; set; }

        /// <summary>
        /// User clicked "Full" for additional funding for this report.
        /// </summary>
        public bool FullAdditionalFunding { get; set; }

        /// <summary>
        /// User clicked "Blank" for additional funding for this report.
        /// </summary>
        public bool BlankAdditionalFunding { get; set; }

        /// <summary>
        /// User clicked "Budget" for additional funding for this report.
        /// </summary>
        public bool AdditionalFundingBudget { get; set; }

        /// <summary>
        /// If the user clicked "Full" or "Budget" for additional funding for this report, this is the ID of 
        /// the discretionary request.
        /// </summary>
        public int DiscretionaryRequestId { get; set; }

        /// <summary>
        /// If the user clicked the download arrow for a discretionary request, this is the 
        /// ID of the discretionary request.
        /// </summary>
        public int DiscretionaryRequestsId { get; set; }

        /// <summary>
        /// List of work plan submissions for this report, only applicable if this is the WP report.
        /// </summary>
        public List<WorkPlanSubmissionViewModel> WorkPlanSubmissions { get; set; }

        /// <summary>
        /// List of production plan submissions for this report, only applicable if this is the PP report.
        /// </summary>
        public List<WorkPlanSubmissionViewModel> ProductionPlanSubmissions { get; set; }

        /// <summary>
        /// If true, this report can be generated via URL (e.g. through a POST request by along with parameters) and
        /// has all the information needed to do so. If false, it cannot be generated via URL and must use the 
        /// the rest of the properties of this object.
        /// </summary>
        public bool CanBeGeneratedViaUrl { get; set; }

        /// <summary>
        /// If CanBeGeneratedViaUrl is true, this is the route at which this report can be generated via POST request. 
        /// For example "/Reports/GeneratePages7DocNew". Pass all the necessary parameters in the POST request body. 
        /// Everything needed is in this object.
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// If CanBeGeneratedViaUrl is true, this is the default filename for the downloaded file.
        /// </summary>
        public string Filename { get; set; }

        /// <summary>
        /// User clicked the Send Back Report.
        /// </summary>
        public bool IsSendBackReport { get; set; }

        /// <summary>
        /// User clicked the Fuel Prices Report.
        /// </summary>
        public bool IsFuelPricesReport { get; set; }
        
        /// <summary>
        /// User clicked the CARES Comparison Report.
        /// </summary>
        public bool IsCaresComparisonReport { get; set; }

        /// <summary>
        /// A note to the user about this report, e.g. why they do not have access to it. 
        /// If this property is set, CanBeGeneratedViaUrl, Url, Filename, IsSendBackReport, IsFuelPricesReport 
        /// and IsCaresComparisonReport will not be set.
        /// </summary>
        public string Note { get; set; }

        /// <summary>
        /// Don't allow this report to be emailed. Instead we will display the note.
        /// </summary>
        public bool EmailDisabled { get; set; }
    }

    /// <summary>
    /// Shared by both work plan and production plan submission lists.
    /// </summary>
    public class WorkPlanSubmissionViewModel
    {
        /// <summary>
        /// Document ID of the uploaded document. Pass this to the /WorkPlan/download 
        /// route to download the document.
        /// </summary>
        public int DocumentId { get; set; }
        /// <summary>
        /// Lets the view order or label multiple uploads for the same report.
        /// </summary>
        public DateTime UploadDate { get; set; }
    }
}
