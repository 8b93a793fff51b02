/*
 * Holds a discretionary request's documents in two orderings, by name and by date, plus the
 * document types to choose from. Both orderings use the same item type, so a document appears once
 * in each list.
 */
using COPOSWeb.Repository.DTO;

namespace COPOSWeb.Repository.ViewModel.DiscretionaryRequest
{
    public class DiscretionaryRequestDocumentsViewModel
    {
        public List<DiscretionaryRequestDocumentViewModel> DocumentsByName { get; set; }
        public List<DiscretionaryRequestDocumentViewModel> DocumentsByDate { get; set; }
        public List<DiscretionaryRequestDocumentTypeViewModel> DocumentTypes { get; set; }
    }

    public class DiscretionaryRequestDocumentViewModel
    {
        public int DocumentId { get; set; }
        public string Filename { get; set; }
        /// <summary>
        /// Nullable here, although DocumentTypeId on the type list is not, so a document can have
        /// no type assigned.
        /// </summary>
        public int? DocumentTypeId { get; set; }
        public bool Disposed { get; set; }
    }

    public class DiscretionaryRequestDocumentTypeViewModel
    {
        public int DocumentTypeId { get; set; }
        public string DocumentTypeName { get; set; }
    }
}
