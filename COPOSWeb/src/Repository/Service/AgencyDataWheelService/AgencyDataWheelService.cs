/*
 * Builds an Excel workbook of one report's agencies for download. After the caller passes the
 * user-type check, it loads the report and each undisposed agency that is a reporting entity for
 * it, leaving out agencies that have a system-administrator user. It then asks the report
 * integrity service for each agency's domain totals and writes one row per agency. The domain
 * header columns are taken from the first agency's result, so the columns line up only when every
 * agency's result lists the same domains in the same order. The workbook goes to a uniquely named
 * file under an uploads folder and is returned as a read stream that deletes the file when closed.
 */
using COPOSWeb.Enums;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using Microsoft.EntityFrameworkCore;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace COPOSWeb.Repository.Service.AgencyDataWheelService
{
    /// <summary>
    /// A workbook with one row per reporting agency of a report: its counties, then for every
    /// domain the CSBG expenditure, people, services and outcomes that the report integrity check
    /// totals, then the agency's CSBG funds and spending. For system administrators and aggregate
    /// readers.
    /// </summary>
    public class AgencyDataWheelService : IAgencyDataWheelService
    {
        private readonly COPOSWebContext _context;
        private readonly IReportIntegrityService _reportIntegrityService;
        private readonly IConfiguration _configuration;

        public AgencyDataWheelService(COPOSWebContext context, IReportIntegrityService reportIntegrityService, IConfiguration configuration)
        {
            _context = context;
            _reportIntegrityService = reportIntegrityService;
            _configuration = configuration;
        }

        /// <summary>
        /// Throws when the login guid matches no user, when the user is neither a system
        /// administrator nor an aggregate reader, or when no report has the id (Single).
        /// </summary>
        public FileStream DownloadAgencyDataWheelExcelFile(int reportId, Guid userLoginGuid)
        {
            var user = new User(_context).GetUserFromLoginGuid(userLoginGuid);
            if (user == null) throw new Exception("User Not Found");
            if (!user.IsUserType(UserTypeEnum.SystemAdministrator) && !user.IsUserType(UserTypeEnum.AggregateReadonly)) throw new Exception("Invalid Permissions");
            var report = _context.Reports.Single(r => r.ReportId == reportId);
            // The disposed filter and name ordering run in the database. IsReportingEntity runs in
            // memory after ToList, and each remaining agency then needs a separate query to check
            // for a system-administrator user in that agency.
            var agencies = _context.Agencies.Include(a => a.AgencyCounties).ThenInclude(c => c.County).Where(a => a.Disposed != true).OrderBy(a => a.AgencyName).ToList()
                .Where(a => a.IsReportingEntity(reportId) && !_context.Users.Any(u => u.AgencyId == a.AgencyId && u.UserTypeId == (int)UserTypeEnum.SystemAdministrator)).ToList();

            var book = new XSSFWorkbook();
            var sheet = book.CreateSheet("Agency Data Wheel");
            var header = sheet.CreateRow(0);
            // Each helper appends a cell after the row's existing ones, so the order of the calls
            // fixes the column order.
            void Cell(IRow row, string text) => row.CreateCell(row.Cells.Count).SetCellValue(text);
            void Number(IRow row, double value) => row.CreateCell(row.Cells.Count).SetCellValue(value);
            Cell(header, "Agency");
            Cell(header, "Counties Served");
            var rowNum = 1;
            foreach (var agency in agencies)
            {
                var integrity = _reportIntegrityService.GetReportIntegrityViewModel(new GetReportIntegrityDTO { AgencyId = agency.AgencyId, ReportId = reportId }, userLoginGuid);
                // Domain header columns are added only while the first agency's row is written.
                // With no agencies, the header keeps just the first two columns.
                if (rowNum == 1)
                {
                    foreach (var domain in integrity.Domains)
                        foreach (var measure in new[] { "CSBG Expenditure", "People", "Services", "Outcomes" })
                            Cell(header, $"{domain.Name} {measure}");
                    Cell(header, "Total CSBG Funds");
                    Cell(header, "CSBG Spent");
                }
                var row = sheet.CreateRow(rowNum++);
                Cell(row, agency.AgencyName ?? "");
                // Counties with a null name are dropped and the rest are sorted; for example, B
                // and A give "A, B".
                Cell(row, string.Join(", ", agency.AgencyCounties.Select(c => c.County?.CountyName).Where(n => n != null).OrderBy(n => n)));
                foreach (var domain in integrity.Domains)
                {
                    Number(row, domain.Amount);
                    Number(row, domain.PeopleTotal);
                    Number(row, domain.ServicesTotal);
                    Number(row, domain.OutcomesTotal);
                }
                // Funds and spending come from the integrity model's expenditure report and fill
                // the last two columns.
                Number(row, integrity.ExpenditureReport.Funds);
                Number(row, integrity.ExpenditureReport.Spent);
            }
            // Widths are in 1/256 of a character width. The two text columns get 8000 and every
            // numeric column gets 5000.
            for (var column = 0; column < header.Cells.Count; column++)
                sheet.SetColumnWidth(column, column < 2 ? 8000 : 5000);

            // Falls back to the temp path when DirectoryRoot is unset; CreateDirectory does
            // nothing when the folder already exists.
            var directory = Path.Combine(_configuration.GetValue<string>("DirectoryRoot") ?? Path.GetTempPath(), "uploads");
            Directory.CreateDirectory(directory);
            // A fresh GUID in the name keeps two downloads of the same report from writing to one
            // file.
            var path = Path.Combine(directory, $"AgencyDataWheel-{report.ReportId}-{Guid.NewGuid():N}.xlsx");
            // The write stream must be closed before the file is reopened below, because the read
            // stream opens with FileShare.None.
            using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                book.Write(stream);
            }
            // DeleteOnClose removes the file once the download has been sent.
            return new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None, 4096, FileOptions.DeleteOnClose);
        }
    }
}
