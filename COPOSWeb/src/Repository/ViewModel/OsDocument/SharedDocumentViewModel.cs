/*
 * A row for a shared document, with its filename, standard, agency name and phone, and upload
 * date.
 */
using System;

namespace COPOSWeb.Repository.ViewModel.OsDocument
{
    public class SharedDocumentViewModel
    {
        public int DocumentId { get; set; }

        public string Filename { get; set; }

        public string Standard { get; set; }

        public string AgencyName { get; set; }

        public string AgencyPhone { get; set; }

        public DateTime UploadDate { get; set; }
    }
}
