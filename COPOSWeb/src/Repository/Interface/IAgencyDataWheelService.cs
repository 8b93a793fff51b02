/*
 * Produces the agency data wheel Excel file for a report as a FileStream.
 */
using COPOSWeb.Repository.DTO;

namespace COPOSWeb.Repository.Interface
{
    public interface IAgencyDataWheelService
    {
        FileStream DownloadAgencyDataWheelExcelFile(int reportId, Guid userLoginGuid);
    }
}
