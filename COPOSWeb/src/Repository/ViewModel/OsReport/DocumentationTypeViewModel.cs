/*
 * One documentation type option with its id, label text and a selected flag.
 */
using COPOSWeb.Enums;

namespace COPOSWeb.Repository.ViewModel.OsReport
{
    public class DocumentationTypeViewModel
    {
        public int DocumentationTypeId { get; set; }
        public string Text { get; set; }
        public bool Selected { get; set; }
    }
}
