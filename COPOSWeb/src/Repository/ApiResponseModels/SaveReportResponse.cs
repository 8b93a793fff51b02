/*
 * Save result that can also list job names reported as duplicates.
 */
namespace COPOSWeb.Repository.ApiResponseModels
{
    public class SaveReportResponse : Response
    {
        public List<string>? DuplicateJobNames { get; set; }
    }
}
