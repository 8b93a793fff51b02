/*
 * Carries the settings for one PDF generation as plain settable properties: a file name and path,
 * HTML or a URL, page settings, a header-and-footer flag and header text.
 */
namespace COPOSWeb.Repository.Service.PdfGeneratorService
{
    public class PdfGenerationParameters
    {
        public string Filename { get; set; }
        public string Filepath { get; set; }
        public string Html { get; set; }
        public string Url { get; set; }
        public string PageOrientation { get; set; }
        public string PageSize { get; set; }
        public string PageWidth { get; set; }
        public bool DrawHeaderAndFooter { get; set; }
        public string HeaderText { get; set; }
    }
}
