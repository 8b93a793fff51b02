/*
 * One standard row of the printed board standards report, with its short and full texts, status
 * text and CSS class, and optional notes.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.OsPrintedReport
{
    public class BoardStandardsStandardViewModel
    {
        public string StandardShortText { get; set; }
        public string StandardText { get; set; }
        public string StatusCssClass { get; set; }
        public string StatusText { get; set; }
        public bool IncludeNotes { get; set; } = false;
        public List<string> Notes { get; set; }
    }
}
