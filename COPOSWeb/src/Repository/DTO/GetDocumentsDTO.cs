/*
 * Query options for a document list: agency, report, disposed flag, sort, search term, and filters
 * by document type, board minutes, selected document and view.
 */
namespace COPOSWeb.Repository.DTO
{
    public class GetDocumentsDTO
    {
        public int? AgencyID { get; set; }
        public int ReportId { get; set; }
        public bool Disposed { get; set; }
        public string SortColumn { get; set; }
        public string SortDirection { get; set; }
        public string SearchTerm { get; set; }
        public bool BoardMeetingMinutesOnly { get; set; }
        public int? SelectedDocumentId { get; set; }
        public int? DocumentTypeId { get; set; }
        public bool OrganizationalStandardsView { get; set; }
        /// <summary>
        /// DiscretionaryRequestId and WorkTypeId are plain ints, so an unset value arrives as 0,
        /// not null.
        /// </summary>
        public int DiscretionaryRequestId { get; set; }
        public int WorkTypeId { get; set; }
    }
}
