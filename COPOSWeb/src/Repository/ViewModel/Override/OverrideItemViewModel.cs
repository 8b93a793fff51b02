/*
 * One item in an override, placed by part and section with nullable orders, holding a send-back
 * flag and id, a note, an optional question id, a link and its list of value changes.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.Override
{
    public class OverrideItemViewModel
    {
        public string PartName { get; set; }
        public int? PartOrder { get; set; }
        public string SectionName { get; set; }
        public int? SectionOrder { get; set; }
        public string ItemName { get; set; }
        public string ItemNameDisplayHtml { get; set; }
        public bool IsSendBackChange { get; set; }
        public int? SendBackItemId { get; set; }
        public string MelbenexNote { get; set; }
        public int? QuestionId { get; set; }
        public string LinkHref { get; set; }
        public List<OverrideChangeViewModel> Changes { get; set; }
    }
}
