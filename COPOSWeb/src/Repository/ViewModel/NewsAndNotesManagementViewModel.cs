/*
 * Page model that holds the list of news-and-notes entries and the optional id of the entry just
 * saved.
 */
using COPOSWeb.Repository.DTO;

namespace COPOSWeb.Repository.ViewModel
{
    public class NewsAndNotesManagementViewModel
    {
        public List<NewsAndNotesDTO> NewsAndNotes { get; set; }
        public int? SavedNewsAndNotesId { get; set; }
    }
}
