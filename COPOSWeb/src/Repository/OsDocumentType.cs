/*
 * Lookup row with a text and two whole-number settings, ArchiveMonths and LongestOsYears.
 */
namespace COPOSWeb.Repository
{
    public class OsDocumentType
    {
        public int Id { get; set; }
        public string Text { get; set; }
        public int ArchiveMonths { get; set; }
        public int LongestOsYears { get; set; }
    }
}
