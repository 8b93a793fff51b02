/*
 * Single-value entity holding only the integer Pdfnumber.
 */
namespace COPOSWeb.Repository
{
    public class PdfItemNumber
    {
        public int Pdfnumber { get; set; }
    }
}
