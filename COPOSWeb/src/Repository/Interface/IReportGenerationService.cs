/*
 * Turns HTML or a URL into a report file, then emails it or hands it back as a FileStream.
 */
using COPOSWeb.Repository.DTO;
using Microsoft.AspNetCore.Http;

namespace COPOSWeb.Repository.Interface;

public interface IReportGenerationService
{
    public string GenerateReportFromHtml(string html, GenerateReportDTO generateReportDto, Guid userLoginGuid);
    public void EmailReportFromUrl(string url, string filename, Guid userLoginGuid);
    /// <summary>
    /// Both download members return open FileStreams that the consumer has to dispose.
    /// </summary>
    public FileStream DownloadReportFromUrl(string url, string filename, Guid userLoginGuid);
    public FileStream DownloadGeneratedReport(string filename, Guid userLoginGuid);
}
