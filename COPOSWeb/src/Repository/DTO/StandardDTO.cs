/*
 * Plain data carrier for a standard's settings: its text, short text and help text, category, day
 * count, and the private, required, board and annual-report flags.
 */
namespace COPOSWeb.Repository.DTO
{
    public class StandardDTO
    {
        public StandardDTO() { }
        public int StandardId { get; set; }
        public string? Text { get; set; }
        public bool Private { get; set; }
        public bool Required { get; set; }
        public int NoDays { get; set; }
        public bool Board { get; set; }
        public int CategoryId { get; set; }
        public string? ShortText { get; set; }
        public string? HelpText { get; set; }
        public bool AnnualReportStandard { get; set; }
    }
}
