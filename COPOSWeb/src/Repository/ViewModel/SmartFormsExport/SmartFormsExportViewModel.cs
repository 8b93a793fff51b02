/*
 * Holds the list of template file names available for export.
 */
namespace COPOSWeb.Repository.ViewModel.SmartFormsExport
{
    public class SmartFormsExportViewModel
    {
        public List<string> AvailableTemplateFileNames { get; set; }
    }
}
