/*
 * One changed value inside an override item: the nullable quarter and its text, current and
 * override values, prebuilt display HTML and a revert payload. Quarter stays null for changes not
 * tied to a quarter.
 */
using COPOSWeb.Enums;
using COPOSWeb.Repository.DTO;

namespace COPOSWeb.Repository.ViewModel.Override
{
    public class OverrideChangeViewModel
    {
        public ReportQuarter? Quarter { get; set; }
        public string QuarterText { get; set; }
        public string ItemName { get; set; }
        public string ItemNameDisplayHtml { get; set; }
        public string CurrentValue { get; set; }
        public string OverrideValue { get; set; }
        public string ChangeDisplayHtml { get; set; }
        public RevertOverrideChangeDTO Revert { get; set; }
    }
}
