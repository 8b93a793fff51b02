/*
 * Runs initiative searches for one report: it builds the search form's choices, runs a filtered
 * and paged query over community-level initiatives, and turns each hit into display strings. Both
 * search paths first look up the logged-in user from a login GUID. That user decides whether
 * agency filtering is open to choose (system administrators) or fixed to the user's own agency.
 * The Excel path runs the same query in plain-text mode and writes an .xlsx with NPOI under the
 * configured root's uploads folder. It returns a stream that deletes the file once closed, and all
 * database work goes through the one injected context, which Dispose releases.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using COPOSWeb.Enums;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.SearchInitiatives;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace COPOSWeb.Repository.Service.SearchInitiativesService {
    using EF = Microsoft.EntityFrameworkCore.EF;

    /// <summary>
    /// The public methods each resolve the user first and then call the private helpers; the
    /// helpers never look up the user themselves.
    /// </summary>
    public class SearchInitiativesService : IDisposable, ISearchInitiativesService {
        /// <summary>
        /// The same context serves every query in a call, so the filtered includes in _GetResults
        /// and the later lookup lists all come from it.
        /// </summary>
        private COPOSWebContext _context;
        private IConfiguration _configuration;
        
        public SearchInitiativesService(COPOSWebContext context, IConfiguration configuration) {
            _context = context;
            _configuration = configuration;
        }

        /// <summary>
        /// Disposing the service also disposes the context it was given, so the context must not be
        /// used after this.
        /// </summary>
        public void Dispose() {
            _context.Dispose();
        }

        /// <summary>
        /// Every public entry point goes through here, so an unknown login GUID stops the request
        /// before any search data is read.
        /// </summary>
        private User _GetLoggedInUser(Guid userLoginGuid) {
            User loggedInUser = new User(_context).GetUserFromLoginGuid(userLoginGuid);
            if (loggedInUser == null) throw new Exception("User Not Found");
            return loggedInUser;
        }
        
        /// <summary>
        /// Gives HTML output (forExcel false), so matched search terms come back wrapped in
        /// highlight spans and all other text is HTML-encoded.
        /// </summary>
        public SearchInitiativesResultsViewModel GetSearchInitiativesResults(SearchInitiativesDTO searchInitiatives, Guid userLoginGuid) {
            User loggedInUser = _GetLoggedInUser(userLoginGuid);
            return _GetResults(searchInitiatives, loggedInUser, false);
        }

        /// <summary>
        /// Fills the search form: a list of reports, and a list of agencies that only system
        /// administrators receive; other users get an empty agency list.
        /// </summary>
        public SearchInitiativesViewModel GetSearchInitiativesViewModel(Guid userLoginGuid) {
            User loggedInUser = _GetLoggedInUser(userLoginGuid);

            // Only reports that already have at least one community detail row are offered, so a
            // report with no initiative data never shows up as a choice.
            List<int> problemReportIds =
                _context.M3CommunityDetails.Select(ry => ry.ReportId).Distinct().ToList();
            
            // The report rows are read newest StartDate first and then projected in memory to the
            // small DTO with just the name and id.
            List<ReportDTO> reports = _context.Reports.Where(r => problemReportIds.Contains(r.ReportId))
                .OrderByDescending(r => r.StartDate).ToList().Select(r => new ReportDTO {
                    Name = r.Name,
                    ReportId = r.ReportId
                }).ToList();

            List<AgencyDTO> agencies = new List<AgencyDTO>();

            // The check is Disposed != true, so agencies whose Disposed is null stay in the list,
            // not only those set to false.
            if (loggedInUser.IsUserType(UserTypeEnum.SystemAdministrator))
                agencies = _context.Agencies.Where(a => a.Disposed != true).OrderBy(a => a.AgencyName).ToList().Select(a => new AgencyDTO {
                    AgencyName = a.AgencyName,
                    AgencyId = a.AgencyId
                }).ToList();

            SearchInitiativesViewModel ret = new SearchInitiativesViewModel {
                Reports = reports,
                Agencies = agencies
            };

            return ret;
        }

        /// <summary>
        /// Builds one query from the DTO, counts and pages it, then loads lookup tables and formats
        /// each initiative; forExcel switches every text field between highlighted HTML and plain
        /// text with line breaks.
        /// </summary>
        private SearchInitiativesResultsViewModel _GetResults(SearchInitiativesDTO searchInitiatives,
            User loggedInUser, bool forExcel) {
            // The filtered Includes load only the child rows of the searched report, so later
            // First() calls and loops see just that report's detail, domains, partners and
            // strategies.
            IQueryable<M3CommunityLevelInitiative> initiatives = _context.M3CommunityLevelInitiatives
                .Include(i => i.M3CommunityDetails.Where(d => d.ReportId == searchInitiatives.ReportId))
                .Include(i => i.M3CommunityDomains.Where(d => d.ReportId == searchInitiatives.ReportId))
                .Include(i => i.M3CommunityPartners.Where(p => p.ReportId == searchInitiatives.ReportId))
                .Include(i => i.M3CommunityStrategies.Where(s => s.ReportId == searchInitiatives.ReportId))
                .ThenInclude(s => s.Strategy)
                .Where(i => i.M3CommunityDetails.Any(r => r.ReportId == searchInitiatives.ReportId))
                .Where(i => i.IsOverrideInitiative != true)
                .Where(i => i.Disposed != 1);
            
            // Text filters match anywhere in the field, case-insensitively, through ILike with the
            // term wrapped in % signs; an empty or null string adds no filter.
            if (searchInitiatives.NameSearchString != null && searchInitiatives.NameSearchString != "") {
                initiatives = initiatives.Where(i => EF.Functions.ILike(i.InitiativeName, String.Format("%{0}%", searchInitiatives.NameSearchString)));
            }
            
            // The Where clauses work on the full navigation, not on the filtered Include, so each
            // child-row filter repeats the ReportId check to match only the searched report's
            // rows.
            if (searchInitiatives.GoalSearchString != null && searchInitiatives.GoalSearchString != "") {
                initiatives = initiatives.Where(i => i.M3CommunityDetails.Any(p => EF.Functions.ILike(p.Goal, String.Format("%{0}%", searchInitiatives.GoalSearchString)) && p.ReportId == searchInitiatives.ReportId));
            }
                        
            if (searchInitiatives.ProblemSearchString != null && searchInitiatives.ProblemSearchString != "") {
                initiatives = initiatives.Where(i => i.M3CommunityDetails.Any(p => EF.Functions.ILike(p.Problem, String.Format("%{0}%", searchInitiatives.ProblemSearchString)) && p.ReportId == searchInitiatives.ReportId));
            }
                        
            // Id filters apply only when the nullable value is set; when it is null the query is
            // not narrowed at all.
            if (searchInitiatives.DomainId.HasValue) {
                initiatives = initiatives.Where(i => i.M3CommunityDomains.Any(d => d.DomainId == searchInitiatives.DomainId && d.ReportId == searchInitiatives.ReportId));
            }
            
            if (searchInitiatives.PartnerTypeId.HasValue) {
                initiatives = initiatives.Where(i => i.M3CommunityPartners.Any(p => p.PartnerType == searchInitiatives.PartnerTypeId && p.ReportId == searchInitiatives.ReportId));
            }
                        
            if (searchInitiatives.PartnerNameSearchString != null && searchInitiatives.PartnerNameSearchString != "") {
                initiatives = initiatives.Where(i => i.M3CommunityPartners.Any(p => EF.Functions.ILike(p.Partners, String.Format("%{0}%", searchInitiatives.PartnerNameSearchString)) && p.ReportId == searchInitiatives.ReportId));
            }
                        
            if (searchInitiatives.StatusId.HasValue) {
                initiatives = initiatives.Where(i => i.M3CommunityDetails.Any(d => d.StatusId == searchInitiatives.StatusId && d.ReportId == searchInitiatives.ReportId));  
            }
            
            if (searchInitiatives.StrategyTypeId.HasValue) {
                initiatives = initiatives.Where(i => i.M3CommunityStrategies.Any(s => s.Strategy.StrategyType == searchInitiatives.StrategyTypeId && s.ReportId == searchInitiatives.ReportId));
            }
                        
            if (searchInitiatives.StrategySearchText != null && searchInitiatives.StrategySearchText != "") {
                // For an "other" strategy the user's own OtherText is searched; for any other
                // strategy the catalogue StrategyText is searched.
                initiatives = initiatives.Where(i => i.M3CommunityStrategies.Any(s => (s.Strategy.IsOtherStrategy == true && EF.Functions.ILike(s.OtherText, String.Format("%{0}%", searchInitiatives.StrategySearchText)) && s.ReportId == searchInitiatives.ReportId) || (s.Strategy.IsOtherStrategy != true && EF.Functions.ILike(s.Strategy.StrategyText, String.Format("%{0}%", searchInitiatives.StrategySearchText)) && s.ReportId == searchInitiatives.ReportId)));
            }

            // The two dates bound the initiative's own StartDate inclusively at both ends, and
            // either bound may be given alone.
            if (searchInitiatives.StartDate != null) {
                initiatives = initiatives.Where(i => i.StartDate >= searchInitiatives.StartDate);
            }
            
            if (searchInitiatives.EndDate != null) {
                initiatives = initiatives.Where(i => i.StartDate <= searchInitiatives.EndDate);
            }

            // Administrators may narrow to one agency or see all of them; any other user is always
            // limited to their own AgencyId, and an AgencyId in the DTO is ignored.
            if (loggedInUser.IsUserType(UserTypeEnum.SystemAdministrator)) {
                if (searchInitiatives.AgencyId.HasValue) {
                    initiatives = initiatives.Where(i => i.AgencyId == searchInitiatives.AgencyId);
                }
            } else {
                initiatives = initiatives.Where(i => i.AgencyId == loggedInUser.AgencyId);
            }
            
            // Id is the tie-breaker in both orderings, so rows with equal dates or agencies keep a
            // fixed order and pages neither overlap nor skip rows.
            if (searchInitiatives.StartDate != null || searchInitiatives.EndDate != null) {
                initiatives = initiatives.OrderBy(i => i.StartDate).ThenBy(i => i.Id);
            } else {
                initiatives = initiatives.OrderBy(i => i.AgencyId).ThenBy(i => i.Id);
            }
            
            List<M3CommunityLevelInitiative> resultInitiatives;
            int recordCount = 0;
            
            // With NumResults set, recordCount is the total match count before paging, which lets
            // the caller show the full total while only one page is read.
            if (searchInitiatives.NumResults != null) {
                recordCount = initiatives.Count();
                int skip = 0;
                // A PageNumber of zero or less is treated as page one. Example: PageNumber 3 with
                // NumResults 20 gives skip (3-1)*20 = 40, so rows 41 to 60 are returned.
                if (searchInitiatives.PageNumber > 0)
                    skip = (searchInitiatives.PageNumber - 1) * (int)searchInitiatives.NumResults;
                
                resultInitiatives = initiatives.Skip(skip).Take((int)searchInitiatives.NumResults).ToList();
            } else {
                resultInitiatives = initiatives.ToList();
                recordCount = resultInitiatives.Count;
            }
              
                        
            // The whole lookup tables are loaded once, so each initiative's names are found in
            // memory instead of by one query per row.
            List<M3InitiativeDomain> domains = _context.M3InitiativeDomains.ToList();
            List<M3InitiativeStatus> statuses = _context.M3InitiativeStatuses.ToList();
            List<M3InitiativePartnerType> partnerTypes = _context.M3InitiativePartnerTypes.ToList();
            List<M3StrategyType> strategyTypes = _context.M3StrategyTypes.OrderBy(s => s.Order).ToList();

            // Agencies and reports are fetched only for ids that appear in the current page of
            // results.
            List<int?> agencyIds = resultInitiatives.Select(i => i.AgencyId).Distinct().ToList();
            var agencies = _context.Agencies.Where(a => agencyIds.Contains(a.AgencyId));

            List<int> initiativeIds = resultInitiatives.Select(i => i.Id).ToList();

            // These report ids come from every detail row of the page's initiatives, not just the
            // searched report's, but the match below keeps only the reports present in the
            // filtered detail rows.
            List<int> reportIds = _context.M3CommunityDetails.Where(d => initiativeIds.Contains(d.InitiativeId))
                .Select(d => d.ReportId).Distinct().ToList();
            
            List<Report> reports = _context.Reports.Where(r => reportIds.Contains(r.ReportId)).ToList();
            
            List<SearchInitiativesResultViewModel> results = new List<SearchInitiativesResultViewModel>();
            
            // Each initiative becomes one result row, in the query's sort order.
            foreach (M3CommunityLevelInitiative initiative in resultInitiatives) {
                SearchInitiativesResultViewModel result = new SearchInitiativesResultViewModel {InitiativeId = initiative.Id};
                // agencies is still a query, so this Single runs against the database for each row
                // and throws if the agency id has no match.
                result.AgencyName = agencies.Single(a => a.AgencyId == initiative.AgencyId).AgencyName;
                result.AgencyId = (int)initiative.AgencyId;

                // For the spreadsheet the raw text goes in without encoding; in HTML mode it is
                // encoded, with the name search term highlighted.
                result.InitiativeNameHtml = forExcel ? initiative.InitiativeName : _GetHighlightedText(initiative.InitiativeName, searchInitiatives.NameSearchString);

                // Because the details were filtered to the searched report, First() here is that
                // report's detail row; with no detail row the goal stays an empty string.
                string goal = "";
                if (initiative.M3CommunityDetails.Any())
                    goal = initiative.M3CommunityDetails.First().Goal;
                
                result.GoalHtml =  forExcel ? goal : _GetHighlightedText(goal, searchInitiatives.GoalSearchString);

                string problem = "";
                if (initiative.M3CommunityDetails.Any()) 
                    problem = initiative.M3CommunityDetails.First().Problem;
                
                result.ProblemHtml = forExcel ? problem : _GetHighlightedText(problem, searchInitiatives.ProblemSearchString);
                
                // Since the filtered include holds only the searched report's details, this
                // normally leaves just that report, so StartingYear is the year of the searched
                // report's start date.
                IEnumerable<Report> initiativeReports = reports.Where(r => initiative.M3CommunityDetails.Any(ry => ry.ReportId == r.ReportId));
                result.StartingYear = initiativeReports.OrderBy(r => r.StartDate).First().StartDate.Value.Year;

                // Excel output puts each domain on its own line with a leading dash; the HTML
                // branch builds a list with encoded names instead.
                if (forExcel) {
                    foreach (M3CommunityDomain domain in initiative.M3CommunityDomains) {
                        // Single throws if a domain id has no entry or more than one in the lookup
                        // list; the same holds for partner types below. A status not yet chosen
                        // shows blank.
                        result.DomainsHtml += "-" + domains.Single(d => d.DomainId == domain.DomainId).DomainName;
                        result.DomainsHtml += System.Environment.NewLine;
                    }
                } else {
                    // In HTML mode the list tags are written even when the initiative has no
                    // domains, which gives an empty list.
                    result.DomainsHtml = "<ul>";
                    foreach (M3CommunityDomain domain in initiative.M3CommunityDomains) {
                        result.DomainsHtml += "<li>" + WebUtility.HtmlEncode(domains.Single(d => d.DomainId == domain.DomainId).DomainName) + "</li>";
                    }

                    result.DomainsHtml += "</ul>";
                }

                result.PartnersHtml = "";

                // Partner rows with a null or empty Partners string are skipped. Each remaining
                // row shows its partner type as a heading and then one entry per ';'-separated
                // name.
                if (forExcel) {
                    foreach (M3CommunityPartner partner in initiative.M3CommunityPartners.Where(p =>
                        p.Partners != null && p.Partners != "")) {
                        result.PartnersHtml +=
                            partnerTypes.Single(p => p.PartnershipId == partner.PartnerType).PartnershipType;
                        result.PartnersHtml += System.Environment.NewLine;

                        // Example: Partners "Library;School" gives the type line followed by "
                        // -Library" and "  -School", each on its own line.
                        foreach (string partnerNames in partner.Partners.Split(";")) {
                            result.PartnersHtml += "  -" + partnerNames;
                            result.PartnersHtml += System.Environment.NewLine;
                        }
                    }
                } else {
                    foreach (M3CommunityPartner partner in initiative.M3CommunityPartners.Where(p =>
                        p.Partners != null && p.Partners != "")) {
                        result.PartnersHtml +=
                            WebUtility.HtmlEncode(partnerTypes.Single(p => p.PartnershipId == partner.PartnerType).PartnershipType);
                        result.PartnersHtml += "<ul>";
                        
                        // Each partner name is highlighted on its own, so a search term is only
                        // marked within a single name and never across the ';' separator.
                        foreach (string partnerNames in partner.Partners.Split(";")) {
                            result.PartnersHtml += "<li>" + _GetHighlightedText(partnerNames, searchInitiatives.PartnerNameSearchString) + "</li>";
                        }

                        result.PartnersHtml += "</ul>";
                    }
                }
                
                result.Status = "";
                // SingleOrDefault with ?. and ?? means an unknown or missing status id shows an
                // empty status instead of throwing.
                if (initiative.M3CommunityDetails.Any())
                    result.Status =
                        statuses.SingleOrDefault(s => s.StatusId == initiative.M3CommunityDetails.First().StatusId)?.StatusText ?? "";

                // A StartDate equal to DateTime.MinValue is treated as no date and becomes null,
                // which the Excel writer turns into an empty cell.
                result.StartDate = initiative.StartDate == DateTime.MinValue ? null : initiative.StartDate;

                result.StrategiesHtml = "";

                // Strategies are grouped under the lookup's types in their Order sequence, so a
                // strategy whose type is not in that table is not shown.
                if (forExcel) {
                    foreach (M3StrategyType type in strategyTypes) {
                        List<M3CommunityStrategy> typeStrategies = initiative.M3CommunityStrategies
                            .Where(s => s.Strategy.StrategyType == type.StrategyTypeId).ToList();

                        // A type heading is written as soon as the type has any strategy rows,
                        // even if every one of them ends up skipped below for empty text.
                        if (typeStrategies.Count > 0) {
                            result.StrategiesHtml += type.StrategyType;
                            result.StrategiesHtml += Environment.NewLine;
                            foreach (M3CommunityStrategy strategy in typeStrategies) {
                                string strat = strategy.Strategy.StrategyText ?? "";
                                // "Other" strategies show the user's OtherText instead of the
                                // catalogue text, and empty text is skipped.
                                if (strategy.Strategy.IsOtherStrategy == true)
                                    strat = strategy.OtherText ?? "";

                                if (strat != null && strat != "") {
                                    result.StrategiesHtml += "  -" + strat;
                                    result.StrategiesHtml += Environment.NewLine;
                                }
                            }
                        }
                    }
                } else {
                    foreach (M3StrategyType type in strategyTypes) {
                        List<M3CommunityStrategy> typeStrategies = initiative.M3CommunityStrategies
                            .Where(s => s.Strategy.StrategyType == type.StrategyTypeId).ToList();

                        if (typeStrategies.Count > 0) {
                            result.StrategiesHtml += WebUtility.HtmlEncode(type.StrategyType);
                            result.StrategiesHtml += "<ul>";
                            foreach (M3CommunityStrategy strategy in typeStrategies) {
                                string strat = strategy.Strategy.StrategyText ?? "";
                                if (strategy.Strategy.IsOtherStrategy == true)
                                    strat = strategy.OtherText ?? "";

                                if (strat != null && strat != "")
                                    result.StrategiesHtml += "<li>" + _GetHighlightedText(strat, searchInitiatives.StrategySearchText) + "</li>";
                            }

                            result.StrategiesHtml += "</ul>";
                        }
                    }
                }

                results.Add(result);
            }
            
            SearchInitiativesResultsViewModel ret = new SearchInitiativesResultsViewModel {
                Results = results,
                NumResults = recordCount
            };

            return ret;

        }

        /// <summary>
        /// Returns HTML-encoded text with every case-insensitive occurrence of searchterm wrapped
        /// in a highlight span, by handling the first match and calling itself on the rest.
        /// </summary>
        private string _GetHighlightedText(string text, string searchterm) {
            // if no searchterm bail
            if (searchterm == "" || searchterm == null) {
                return WebUtility.HtmlEncode(text);
            }
            
            // if text is null just return
            if (text == "" || text == null) {
                // Empty or null text comes back unchanged, so null stays null here.
                return text;
            }
            
            // The match keeps the text's own casing, because the highlighted part is cut from text
            // and not taken from searchterm. Example: text "Food bank food", term "food" gives two
            // spans, "Food" and "food".
            int startIndex = text.IndexOf(searchterm, StringComparison.CurrentCultureIgnoreCase);

            // if not found, just return text
            if (startIndex == -1) {
                return WebUtility.HtmlEncode(text);
            }
            
            // insert the span highlight
            string startSpan = "<span class=highlight-text>";
            string endSpan = "</span>";
            // endIndex is where the rest of the text starts, and only that rest goes on to the
            // recursive call, so each pass deals with one match.
            int endIndex = startIndex + searchterm.Length;

            string before = WebUtility.HtmlEncode(text.Substring(0, startIndex));
            string matched = WebUtility.HtmlEncode(text.Substring(startIndex, searchterm.Length));
            string remaining = text.Substring(endIndex);

            // Only the text before and at the match is encoded here; the remainder is encoded by
            // the recursive call, so every branch that returns must encode exactly once. Example:
            // text "a<b ab", term "ab" gives "a&lt;b " then the span around "ab".
            return before + startSpan + matched + endSpan + this._GetHighlightedText(remaining, searchterm);
        }

        /// <summary>
        /// Builds the results in plain-text mode, writes them to a new .xlsx file and opens that
        /// file for reading; the caller owns the returned stream.
        /// </summary>
        public FileStream DownloadExcelFile(SearchInitiativesDTO searchInitiatives, Guid userLoginGuid)
        {
            User loggedInUser = _GetLoggedInUser(userLoginGuid);
            SearchInitiativesResultsViewModel results = _GetResults(searchInitiatives, loggedInUser, true);
            string filePath = _GenerateExcelFile(results, searchInitiatives);
             // DeleteOnClose removes the file on disk when the caller disposes the stream, and
             // FileShare.None keeps other handles out while it is open.
             FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.None, 4096, FileOptions.DeleteOnClose);        
             return fs;
        }

        /// <summary>
        /// Writes a header row and then one row per result, where the Show flags decide which
        /// optional columns appear; it returns the full path of the saved workbook.
        /// </summary>
        private string _GenerateExcelFile(SearchInitiativesResultsViewModel results, SearchInitiativesDTO searchInitiatives)
        {
            XSSFWorkbook book = new XSSFWorkbook();
            // All data cells share this single style, so multi-line text built with newlines wraps
            // and lines up at the top of the cell.
            ICellStyle cellWrap = book.CreateCellStyle();
            cellWrap.WrapText = true;
            cellWrap.VerticalAlignment = VerticalAlignment.Top;
            
            ISheet sheet = book.CreateSheet("Search Results");
            
            // do headers
            int rowNum = 0;
            // Each header cell is added at index Cells.Count, so the columns follow the order of
            // these blocks; _WriteResultExcelRow must check the same flags in the same order or
            // the data will sit under the wrong headers.
            IRow headerRow = sheet.CreateRow(rowNum);
            rowNum++;
            headerRow.CreateCell(headerRow.Cells.Count).SetCellValue("Agency");
            // Column widths use NPOI's unit of 1/256 of a character width, so 8000 is about 31
            // characters.
            sheet.SetColumnWidth(headerRow.Cells.Count - 1, 8000);

            headerRow.CreateCell(headerRow.Cells.Count).SetCellValue("Initiative Name");
            sheet.SetColumnWidth(headerRow.Cells.Count - 1, 8000);
            
            headerRow.CreateCell(headerRow.Cells.Count).SetCellValue("Starting Year");
            sheet.SetColumnWidth(headerRow.Cells.Count - 1, 4000);

            if (searchInitiatives.ShowGoal) {
                headerRow.CreateCell(headerRow.Cells.Count).SetCellValue("Goal");
                sheet.SetColumnWidth(headerRow.Cells.Count - 1, 15000);
            }

            if (searchInitiatives.ShowProblem) {
                headerRow.CreateCell(headerRow.Cells.Count).SetCellValue("Problem");
                sheet.SetColumnWidth(headerRow.Cells.Count - 1, 15000);
            }

            if (searchInitiatives.ShowDomain) {
                headerRow.CreateCell(headerRow.Cells.Count).SetCellValue("Domain(s)");
                sheet.SetColumnWidth(headerRow.Cells.Count - 1, 8000);
            }

            if (searchInitiatives.ShowPartners) {
                headerRow.CreateCell(headerRow.Cells.Count).SetCellValue("Partners");
                sheet.SetColumnWidth(headerRow.Cells.Count - 1, 8000);
            }

            if (searchInitiatives.ShowStatus) {
                headerRow.CreateCell(headerRow.Cells.Count).SetCellValue("Status");
                sheet.SetColumnWidth(headerRow.Cells.Count - 1, 6000);
            }

            if (searchInitiatives.ShowStartDate) {
                headerRow.CreateCell(headerRow.Cells.Count).SetCellValue("Start Date");
                sheet.SetColumnWidth(headerRow.Cells.Count - 1, 4000);
            }
            
            if (searchInitiatives.ShowStrategies) {
                headerRow.CreateCell(headerRow.Cells.Count).SetCellValue("Strategies");
                sheet.SetColumnWidth(headerRow.Cells.Count - 1, 8000);
            }
            
            // write rows
            foreach (SearchInitiativesResultViewModel result in results.Results) {
                // Data rows start at index 1, right below the header row written at index 0.
                _WriteResultExcelRow(result, searchInitiatives, sheet, rowNum, cellWrap);
                rowNum++;
            }
            
            // The name carries the date and a unique suffix, so each export writes to its own
            // path.
            string fileName = "SearchInitiativesResults-" + DateTime.Now.ToString("MM-dd-yyyy") + "-" + Guid.NewGuid().ToString("N") +  ".xlsx";
            // DirectoryRoot is read from configuration at each export; the uploads folder under it
            // is created if it does not exist.
            string mainDirectory = _configuration.GetValue<string>("DirectoryRoot");
            // Directory.CreateDirectory returns the folder even when it already exists, so its
            // FullName is always usable to build the file path.
            string path = Path.Combine(Directory.CreateDirectory(Path.Combine(mainDirectory, "uploads")).FullName, fileName);
            using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write)) {
                book.Write(stream);
            }

            return path;
        }

        /// <summary>
        /// Adds one cell per column in the same fixed order as the headers, skipping the columns
        /// whose Show flag is off.
        /// </summary>
        private void _WriteResultExcelRow(SearchInitiativesResultViewModel result, SearchInitiativesDTO searchInitiatives, ISheet sheet, int rowNum, ICellStyle wrapStyle) {
            IRow row = sheet.CreateRow(rowNum);
            _CreateCell(row, result.AgencyName, wrapStyle);
            _CreateCell(row, result.InitiativeNameHtml, wrapStyle);
            _CreateCell(row, result.StartingYear.ToString(), wrapStyle);
            
            if (searchInitiatives.ShowGoal) {
                _CreateCell(row, result.GoalHtml, wrapStyle);
            }
            if (searchInitiatives.ShowProblem) {
                _CreateCell(row, result.ProblemHtml, wrapStyle);
            }
            if (searchInitiatives.ShowDomain) {
                _CreateCell(row, result.DomainsHtml, wrapStyle);
            }
            if (searchInitiatives.ShowPartners) {
                _CreateCell(row, result.PartnersHtml, wrapStyle);
            }
            if (searchInitiatives.ShowStatus) {
                _CreateCell(row, result.Status, wrapStyle);
            }
            if (searchInitiatives.ShowStartDate) {
                // A null StartDate becomes an empty cell; otherwise the date is written as text in
                // the short date format of the current culture.
                _CreateCell(row, result.StartDate == null ? "" : ((DateTime)result.StartDate).ToShortDateString(), wrapStyle);
            }
            if (searchInitiatives.ShowStrategies) {
                _CreateCell(row, result.StrategiesHtml, wrapStyle);
            }
        }

        /// <summary>
        /// Each call appends to the row's next free column, so call order decides column position,
        /// and the cell value is always stored as text.
        /// </summary>
        private void _CreateCell(IRow row, string celltext, ICellStyle style) {
            ICell cell = row.CreateCell(row.Cells.Count);
            cell.SetCellValue(celltext);
            cell.CellStyle = style;
        }
    }
}
