/*
 * Document lists for a community action plan. One document row type fills three lists:
 * DocumentsByName, DocumentsByDate and AssociatedDocuments. The model also holds the available
 * document types and a read-only flag.
 */
namespace COPOSWeb.Repository.ViewModel.WorkPlan
{
    public class CommunityActionPlanDocumentsViewModel
    {
        public List<CommunityActionPlanDocumentViewModel> DocumentsByName { get; set; }
        public List<CommunityActionPlanDocumentViewModel> DocumentsByDate { get; set; }
        public List<CommunityActionPlanDocumentViewModel> AssociatedDocuments { get; set; }
        public List<CommunityActionPlanDocumentTypeViewModel> DocumentTypes { get; set; }
        public bool WorkPlanReadonly { get; set; }
    }

    public class CommunityActionPlanDocumentViewModel
    {
        public int DocumentId { get; set; }
        public string Filename { get; set; }
        /// <summary>
        /// Nullable, so a document can have no type assigned.
        /// </summary>
        public int? DocumentTypeId { get; set; }
    }

    public class CommunityActionPlanDocumentTypeViewModel
    {
        public int DocumentTypeId { get; set; }
        public string DocumentTypeName { get; set; }
    }
}
