/*
 * A note on a standard, with its ids, text and entry date.
 */
using System;

namespace COPOSWeb.Repository.ViewModel.OsReport
{
    public class StandardNoteViewModel
    {
        public int StandardId { get; set; }
        public int NoteId { get; set; }
        public string Text { get; set; }
        public DateTime DateEntered { get; set; }
    }
}
