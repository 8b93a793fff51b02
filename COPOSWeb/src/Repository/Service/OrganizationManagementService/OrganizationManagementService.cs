/*
 * Loads and saves agency records for an organization management screen, with access decided by the
 * logged-in user's type and agency. Most public methods first resolve the user from a login guid,
 * then apply the same rule: read-only types are refused, and non-system-administrators may act
 * only on their own agency. SaveOrganization checks board composition and specialist/monitor
 * assignments, then copies fields, replaces the agency's work types and counties, and adjusts open
 * board vacancies per sector. If the board counts changed on an existing agency, it also emails
 * the assigned specialist. One EF context is shared by every method, and writes are committed
 * across several SaveChanges calls rather than in one call.
 */
using COPOSWeb.Enums;
using COPOSWeb.ExtensionMethods;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.Service.EmailService;
using COPOSWeb.Repository.ViewModel.OrganizationManagement;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository.Service.OrganizationManagementService
{
	public class OrganizationManagementService : IOrganizationManagementService, IDisposable
	{
		/// <summary>
		/// Shared by every method and disposed with this service, so entities loaded in one step
		/// stay tracked for later steps in the same request.
		/// </summary>
		private readonly COPOSWebContext _context;
		private readonly IEmailService _emailService;
		private readonly IConfiguration _configuration;

		public OrganizationManagementService(COPOSWebContext context, IEmailService emailService, IConfiguration configuration)
		{
			_context = context;
			_emailService = emailService;
			_configuration = configuration;
		}

		public void Dispose()
		{
			_context.Dispose();
		}

		/// <summary>
		/// Throws when the guid resolves to no user, so every guid-based entry point fails before
		/// any permission check for an unknown login.
		/// </summary>
		private User _GetLoggedInUser(Guid userLoginGuid)
		{
			var loggedInUser = new User(_context).GetUserFromLoginGuid(userLoginGuid);
			if (loggedInUser == null) throw new Exception("User Not Found");
			return loggedInUser;
		}

		/// <summary>
		/// Only ExecutiveDirector and AggregateReadonly are refused; every other user type passes,
		/// including SystemAdministrator. The argument is dereferenced directly, so callers must
		/// pass a non-null user.
		/// </summary>
		public bool _UserHasOrganizationManagementPermissions(User? loggedInUser)
		{
			if (loggedInUser.UserTypeId == (int)UserTypeEnum.ExecutiveDirector || loggedInUser.UserTypeId == (int)UserTypeEnum.AggregateReadonly) return false;
			return true;
		}

		public OrganizationManagementViewModel GetOrganizationManagementViewModel(int? agencyId, Guid userLoginGuid)
		{
			User loggedInUser = _GetLoggedInUser(userLoginGuid);
			if (!_UserHasOrganizationManagementPermissions(loggedInUser))
			{
				// Only the flag is set here; the agency and all lookup lists stay null, so views
				// must check UserHasPermissions first.
				return new OrganizationManagementViewModel { UserHasPermissions = false };
			}
			// A null id falls back to the user's own agency. Non-admins are limited to that
			// agency, while admins may open any id, including 0 for a blank new agency.
			if (agencyId == null) agencyId = loggedInUser.AgencyId;
			if (loggedInUser.UserTypeId != (int)UserTypeEnum.SystemAdministrator && agencyId != loggedInUser.AgencyId)
				throw new Exception("Invalid Permissions");

			var model = new OrganizationManagementViewModel();
			model.UserHasPermissions = true;
			// Id 0 gives an empty AgencyDTO for the create form and no logo. Otherwise Single
			// throws if the id does not exist.
			if (agencyId == 0 || agencyId == null)
			{
				model.Agency = new AgencyDTO();
			}
			else
			{
				var agency = _context.Agencies.Include(a => a.AgencyCounties).ThenInclude(ac => ac.County).Single(a => a.AgencyId == agencyId);
				model.Agency = new AgencyDTO(agency);
				model.LogoUrl = agency.GetLogoUrl();
			}

			// ToList runs before the DTO constructor, so the mapping happens in memory instead of
			// being translated to SQL; the same pattern is used for the other lookup lists.
			model.DisposedAgencies = _context.Agencies
				.Where(a => a.Disposed == true)
				.OrderBy(a => a.AgencyName)
				.ToList()
				.Select(a => new AgencyDTO(a))
				.ToList();

			model.Counties = _context.Counties.OrderBy(c => c.CountyName)
				.ToList()
				.Select(c => new CountyDTO { CountyId = c.CountyId, CountyName = c.CountyName })
				.ToList();

			model.Reports = _context.Reports
				.ToList()
				.Select(r => new ReportDTO { ReportId = r.ReportId, Name = r.Name })
				.ToList();

			// For a new agency (id 0) this finds no rows, so every work type below is shown
			// unselected.
			var agencyWorkTypeIds = _context.AgencyWorkTypes
				.Where(a => a.AgencyId == agencyId)
				.Select(a => a.WorkTypeId)
				.Distinct()
				.ToList();
			model.WorkTypes = _context.WorkTypes
				.ToList()
				.Select(t => new WorkTypeDTO { WorkTypeId = t.Id, Name = t.Name, AgencyHasWorkType = agencyWorkTypeIds.Contains(t.Id) })
				.ToList();

			// Active means Disposed is null or false. Disposed users therefore drop out of both
			// pick lists and out of the info strings derived from them.
			model.ProgramSpecialists = _context.Users
				.Where(u => u.Disposed == null || u.Disposed == false)
				.Where(u => u.ProgramSpecialist == true)
				.ToList()
				.Select(u => _getMonitorUserDTO(u))
				.ToList();
			model.WeatherizationMonitors = _context.Users
				.Where(u => u.Disposed == null || u.Disposed == false)
				.Where(u => u.WeatherizationMonitor == true)
				.ToList()
				.Select(u => _getMonitorUserDTO(u))
				.ToList();

			// If an assigned user is not in the active list, or the id is null, SingleOrDefault
			// returns null and the info string is empty.
			var specialist = model.ProgramSpecialists.SingleOrDefault(ps => ps.UserId == model.Agency.SpecialistId);
			model.SpecialistInfo = _getSpecialistInfoDisplayString(specialist);
			var backupSpecialist = model.ProgramSpecialists.SingleOrDefault(ps => ps.UserId == model.Agency.BackupSpecialistId);
			model.BackupSpecialistInfo = _getSpecialistInfoDisplayString(backupSpecialist);

			var monitor = model.WeatherizationMonitors.SingleOrDefault(m => m.UserId == model.Agency.WeatherizationMonitorId);
			model.WeatherizationMonitorInfo = _getSpecialistInfoDisplayString(monitor);
			var backupMonitor = model.WeatherizationMonitors.SingleOrDefault(m => m.UserId == model.Agency.BackupWeatherizationMonitor1Id);
			model.BackupWeatherizationMonitor1Info = _getSpecialistInfoDisplayString(backupMonitor);
			var backupMonitor2 = model.WeatherizationMonitors.SingleOrDefault(m => m.UserId == model.Agency.BackupWeatherizationMonitor2Id);
			model.BackupWeatherizationMonitor2Info = _getSpecialistInfoDisplayString(backupMonitor2);

			model.LoggedInUserIsSystemAdmin = loggedInUser.UserTypeId == (int)UserTypeEnum.SystemAdministrator;
			return model;
		}

		private UserDTO _getMonitorUserDTO(User u)
		{
			return new UserDTO { UserId = u.UserId, Email = u.Email, Phone = u.Phone, FullName = u.GetFullName() };
		}

		/// <summary>
		/// Returns an HTML fragment with non-breaking spaces between the parts, or an empty string
		/// when no user matched.
		/// </summary>
		private string _getSpecialistInfoDisplayString(UserDTO? specialist)
		{
			if (specialist == null) return "";
			return string.Format("Email:{0}&nbsp;&nbsp;&nbsp;&nbsp;Phone:{1}", specialist.Email, specialist.Phone);
		}



		/// <summary>
		/// Receives an already-resolved User rather than a login guid. A non-admin passes only when
		/// AgencyId equals their own agency, so only admins reach the create branch for id 0.
		/// </summary>
		public SaveOrganizationResultsViewModel SaveOrganization(AgencyDTO agencyDTO, User loggedInUser)
		{
			Agency agency;
			if (!_UserHasOrganizationManagementPermissions(loggedInUser)) throw new Exception("Invalid Permissons");
			if (loggedInUser.UserTypeId != (int)UserTypeEnum.SystemAdministrator && agencyDTO.AgencyId != loggedInUser.AgencyId) throw new Exception("Invalid Permissions");
			var creatingNewAgency = agencyDTO.AgencyId == 0;
			if (creatingNewAgency)
			{
				// A new agency's AgencyId is still 0 until the first SaveChanges below, so the
				// board-member and composition checks run against id 0.
				agency = new Agency { Disposed = false };
				_context.Agencies.Add(agency);
			}
			else
			{
				agency = _context.Agencies.Single(a => a.AgencyId == agencyDTO.AgencyId);
			}

			var hasCSBGWorkType = agencyDTO.SelectedWorkTypes.Any(w => w.WorkTypeId == (int)WorkTypeEnum.CSBG);
			// Refuses to drop the CSBG work type while the agency still has board members with
			// Disposed explicitly false; rows with a null flag are not counted.
			if (_context.BoardMembers.Any(m => m.Disposed == false && m.AgencyId == agency.AgencyId) && !hasCSBGWorkType)
			{
				return new SaveOrganizationResultsViewModel { Message = "Agency has non-disposed board members, cannot remove CSBG Work Type", Success = false };
			}

			// Board counts are validated only for CSBG agencies. Other agencies may save any or no
			// counts.
			if (hasCSBGWorkType)
			{ //if they have CSBG work type, validate board number inputs
				var boardCompositionValidationResult = _ValidateBoardComposition(agencyDTO, agency);
				if (!boardCompositionValidationResult.Success) return boardCompositionValidationResult;
			}

			// All four pairs are checked before returning, so the user sees every conflict at once
			// rather than only the first.
			var messages = new List<string>();
			_CheckForDuplicateBackupSpecialistOrMonitor(agencyDTO.SpecialistId, agencyDTO.BackupSpecialistId, "Program Specialist", "Backup Program Specialist", messages);
			_CheckForDuplicateBackupSpecialistOrMonitor(agencyDTO.WeatherizationMonitorId, agencyDTO.BackupWeatherizationMonitor1Id, "WAP Monitor", "Backup WAP Monitor 1", messages);
			_CheckForDuplicateBackupSpecialistOrMonitor(agencyDTO.WeatherizationMonitorId, agencyDTO.BackupWeatherizationMonitor2Id, "WAP Monitor", "Backup WAP Monitor 2", messages);
			_CheckForDuplicateBackupSpecialistOrMonitor(agencyDTO.BackupWeatherizationMonitor1Id, agencyDTO.BackupWeatherizationMonitor2Id, "Backup WAP Monitor 1", "Backup WAP Monitor 2", messages);

			if (messages.Count > 0)
			{
				var message = "";
				// Each message is followed by a break tag, e.g. two conflicts give "A<br/>B<br/>".
				messages.ForEach(m => { message += m + "<br/>"; });
				return new SaveOrganizationResultsViewModel { Message = message, Success = false };
			}

			// The at-least-one-work-type rule is enforced only for system administrators.
			if (loggedInUser.UserTypeId == (int)UserTypeEnum.SystemAdministrator)
			{
				if (agencyDTO.SelectedWorkTypes.Count == 0)
				{
					return new SaveOrganizationResultsViewModel { Message = "At least one Type of Organization Work must be selected", Success = false };
				}
			}


			//save dto
			agency.AgencyName = agencyDTO.AgencyName;
			agency.ShortText = agencyDTO.ShortText;
			agency.WAPShortText = agencyDTO.WAPShortText;
			agency.Address = agencyDTO.Address;
			agency.Address2 = agencyDTO.Address2;
			agency.City = agencyDTO.City;
			agency.State = agencyDTO.State;
			agency.Zip = agencyDTO.Zip;
			agency.ZipExt = agencyDTO.ZipExt;
			agency.Url = agencyDTO.Url;
			agency.AgencyPhone = agencyDTO.AgencyPhone;
			agency.AgencyExt = agencyDTO.AgencyExt;
			// Old counts are captured before overwriting, with null read as 0. They drive change
			// detection, the per-sector vacancy deltas and the email table.
			var oldMaxBoardMembers = agency.MaxBoardMembers.ToIntZeroIfNull();
			var oldPublicBoardMembers = agency.PublicBoardMembers.ToIntZeroIfNull();
			var oldPrivateBoardMembers = agency.PrivateBoardMembers.ToIntZeroIfNull();
			var oldLowIncomeBoardMembers = agency.LowIncomeBoardMembers.ToIntZeroIfNull();
			agency.MaxBoardMembers = agencyDTO.MaxBoardMembers;
			agency.PublicBoardMembers = agencyDTO.PublicBoardMembers;
			agency.PrivateBoardMembers = agencyDTO.PrivateBoardMembers;
			agency.LowIncomeBoardMembers = agencyDTO.LowIncomeBoardMembers;
			agency.Sap = agencyDTO.Sap;
			agency.ContractNumber = agencyDTO.ContractNumber;
			agency.ContractStartDate = agencyDTO.ContractStartDate;
			agency.ContractEndDate = agencyDTO.ContractEndDate;
			agency.CrisisContact = agencyDTO.CrisisContact;
			agency.CrisisPhone = agencyDTO.CrisisPhone;
			agency.CrisisEmail = agencyDTO.CrisisEmail;
			// Only admins change these fields. EIN and organization type are set only when the
			// agency is created and stay fixed afterwards.
			if (loggedInUser.UserTypeId == (int)UserTypeEnum.SystemAdministrator)
			{//some fields can only be changed be sys admin
				if (creatingNewAgency)
				{
					agency.Ein = agencyDTO.Ein;
					agency.OrganizationType = agencyDTO.OrganizationType;
				}
				agency.Uei = agencyDTO.Uei;
				// A missing first report is stored as 0 rather than null.
				agency.FirstReportId = agencyDTO.FirstReportId == null ? 0 : agencyDTO.FirstReportId;
				agency.LastReportId = agencyDTO.LastReportId;
				agency.NascspAgencyName = agencyDTO.NascspAgencyName;
				agency.SpecialistId = agencyDTO.SpecialistId;
				agency.BackupSpecialistId = agencyDTO.BackupSpecialistId;
				agency.WeatherizationMonitorId = agencyDTO.WeatherizationMonitorId;
				agency.BackupWeatherizationMonitor1Id = agencyDTO.BackupWeatherizationMonitor1Id;
				agency.BackupWeatherizationMonitor2Id = agencyDTO.BackupWeatherizationMonitor2Id;
				agency.Domains = agencyDTO.Domains;
			}

			// Saving here gives a new agency its stored AgencyId before work type, county and
			// vacancy rows reference it.
			_context.SaveChanges();

			// The helper only stages removals and inserts, so the following SaveChanges is what
			// commits them.
			_saveAgencyWorkTypes(agency.AgencyId, agencyDTO.SelectedWorkTypes.Select(t => t.WorkTypeId).ToList());

			_context.SaveChanges();

			// Counties are replaced wholesale, and the helper commits on its own.
			_SaveCounties(agency.AgencyId, agencyDTO.AgencyCounties);

			// When the counts changed, vacancies are adjusted per sector by the difference between
			// the old and new count, and the specialist may be emailed.
			var boardCompositionChanged = _BoardCompositionChanged(agencyDTO, oldMaxBoardMembers, oldPublicBoardMembers, oldPrivateBoardMembers, oldLowIncomeBoardMembers);
			if (boardCompositionChanged)
			{
				_UpdateBoardVacancies(agency.AgencyId, BoardSector.Public, oldPublicBoardMembers, agencyDTO.PublicBoardMembers.ToIntZeroIfNull());
				_UpdateBoardVacancies(agency.AgencyId, BoardSector.Private, oldPrivateBoardMembers, agencyDTO.PrivateBoardMembers.ToIntZeroIfNull());
				_UpdateBoardVacancies(agency.AgencyId, BoardSector.LowIncome, oldLowIncomeBoardMembers, agencyDTO.LowIncomeBoardMembers.ToIntZeroIfNull());
				// Creating an agency never sends the email. Single throws if the stored
				// SpecialistId has no user row.
				if (agency.SpecialistId != null && !creatingNewAgency)
				{
					var notificationMessage = _GetBoardCompositionChangedEmailBody(agencyDTO, oldMaxBoardMembers, oldPublicBoardMembers, oldPrivateBoardMembers, oldLowIncomeBoardMembers);
					var specialist = _context.Users.Single(u => u.UserId == agency.SpecialistId);
					var emailParams = new EmailParams { Recipients = new List<string>() { specialist.Email }, Subject = "Board Composition Changed", Body = notificationMessage, ToName = specialist.GetFullName(), IsFormatted = true, WorkTypeId = (int)WorkTypeEnum.CSBG };
					_emailService.SendEmail(emailParams);
				}
			}

			return new SaveOrganizationResultsViewModel { Success = true, Message = "", AgencyId = agency.AgencyId };
		}

		/// <summary>
		/// Saves only the county list for an existing agency, then returns a fresh view model,
		/// which re-runs the user lookup and permission checks.
		/// </summary>
		public OrganizationManagementViewModel SaveCounties(AgencyDTO agency, Guid userLoginGuid)
		{
			User loggedInUser = _GetLoggedInUser(userLoginGuid);
			if (!_UserHasOrganizationManagementPermissions(loggedInUser)) throw new Exception("Invalid Permissons");
			if (agency.AgencyId == 0) throw new Exception("Invalid AgencyId");
			if (loggedInUser.UserTypeId != (int)UserTypeEnum.SystemAdministrator && agency.AgencyId != loggedInUser.AgencyId) throw new Exception("Invalid Permissions");

			_SaveCounties(agency.AgencyId, agency.AgencyCounties);

			return GetOrganizationManagementViewModel(agency.AgencyId, userLoginGuid);
		}



		/// <summary>
		/// Deletes all of the agency's county rows, then inserts the given list, and commits both
		/// in one SaveChanges. An empty list clears every county, and repeated entries are inserted
		/// as repeated rows.
		/// </summary>
		private void _SaveCounties(int agencyId, List<AgencyCountyDTO> counties)
		{
			var originalAgencyCounties = _context.AgencyCounties.Where(a => a.AgencyId == agencyId);
			_context.AgencyCounties.RemoveRange(originalAgencyCounties);
			foreach (var county in counties)
			{
				_context.AgencyCounties.Add(new AgencyCounty { AgencyId = agencyId, CountyId = county.CountyId, WorkTypeId = county.WorkTypeId });
			}
			_context.SaveChanges();
		}

		/// <summary>
		/// Adds a message only when both ids are set and equal; an unassigned role never conflicts.
		/// </summary>
		private void _CheckForDuplicateBackupSpecialistOrMonitor(int? firstUserId, int? secondUserId, string firstTitle, string secondTitle, List<string> messages)
		{
			if (firstUserId != null && secondUserId != null)
			{
				if (firstUserId == secondUserId)
				{
					messages.Add(string.Format("The same user can't be set as {0} and {1}", firstTitle, secondTitle));
				}
			}
		}

		/// <summary>
		/// Delete-then-insert like the county helper, but without saving. The caller must call
		/// SaveChanges afterwards.
		/// </summary>
		private void _saveAgencyWorkTypes(int agencyId, List<int> workTypeIds)
		{
			var originalWorkTypes = _context.AgencyWorkTypes.Where(t => t.AgencyId == agencyId).ToList();
			_context.AgencyWorkTypes.RemoveRange(originalWorkTypes);

			foreach (var workTypeId in workTypeIds)
			{
				_context.AgencyWorkTypes.Add(new AgencyWorkType { AgencyId = agencyId, WorkTypeId = workTypeId });
			}
		}

		/// <summary>
		/// Only system administrators can upload. Files over 500000 bytes are rejected before any
		/// disk or database work.
		/// </summary>
		public void UploadLogo(int agencyId, byte[] fileBytes, string fileName, Guid userLoginGuid)
		{
			User loggedInUser = _GetLoggedInUser(userLoginGuid);
			if (!_UserHasOrganizationManagementPermissions(loggedInUser)) throw new Exception("Invalid Permissons");
			if (loggedInUser.UserTypeId != (int)UserTypeEnum.SystemAdministrator)
			{
				throw new Exception("Invalid Permissions");
			}
			if (fileBytes.Length > 500000)
			{
				throw new Exception("File too large");
			}
			var agency = _context.Agencies.Single(a => a.AgencyId == agencyId);
			string directoryRoot = _configuration.GetValue<string>("DirectoryRoot");

			var logoFilePath = agency.GetLogoFilePath(directoryRoot);
			// CreateDirectory does nothing if the folder already exists, so repeat uploads reuse
			// it.
			Directory.CreateDirectory(logoFilePath);

			// GetFileName drops any directory part, e.g. "../../x.png" becomes "x.png", so the
			// file lands in the agency's logo folder. A file with the same name there is
			// overwritten.
			var logoFileName = Path.GetFileName(fileName);
			if (string.IsNullOrWhiteSpace(logoFileName) || logoFileName == "." || logoFileName == "..")
			{
				throw new Exception("Invalid file name");
			}
			var fullPath = Path.Combine(logoFilePath, logoFileName);
			File.WriteAllBytes(fullPath, fileBytes);
			agency.LogoFileName = logoFileName;
			_context.SaveChanges();
		}

		/// <summary>
		/// Checks run in order and the first failure is returned. Every count must be present and
		/// non-zero, the three sectors must sum to the total, the total must be 12 to 51, and no
		/// sector may drop below its active members. For example, 5+5+4=14 passes, while 4+4+3=11
		/// matches its total but fails the minimum.
		/// </summary>
		private SaveOrganizationResultsViewModel _ValidateBoardComposition(AgencyDTO agencyDTO, Agency agency)
		{//validations from orgBoardComposition.js
			if (_IsNullOrZero(agencyDTO.MaxBoardMembers) || _IsNullOrZero(agencyDTO.PublicBoardMembers) || _IsNullOrZero(agencyDTO.PrivateBoardMembers) || _IsNullOrZero(agencyDTO.LowIncomeBoardMembers))
			{
				return new SaveOrganizationResultsViewModel { Success = false, Message = "All board member fields must have a value." };
			}
			int sumOfBoardMembers;
			int sumOfMembersInSectors;
			sumOfMembersInSectors = (agencyDTO.PublicBoardMembers + agencyDTO.PrivateBoardMembers) ?? 0;
			sumOfBoardMembers = sumOfMembersInSectors + (agencyDTO.LowIncomeBoardMembers ?? 0);
			if (sumOfBoardMembers != agencyDTO.MaxBoardMembers)
			{
				return new SaveOrganizationResultsViewModel { Success = false, Message = "The sum of the three sectors must equal board membership as established in the bylaws." };
			}

			if (agencyDTO.MaxBoardMembers < 12)
			{
				return new SaveOrganizationResultsViewModel { Success = false, Message = "Total board member count must be greater than or equal to 12." };
			}
			if (agencyDTO.MaxBoardMembers > 51)
			{
				return new SaveOrganizationResultsViewModel { Success = false, Message = "Total board member count must be less than or equal to 51." };
			}

			// Left as a query, so each sector Count below is a separate database call. For a new
			// agency the id is 0.
			var activeBoardMembers = _context.BoardMembers.Where(b => b.AgencyId == agencyDTO.AgencyId && b.Disposed == false);
			var activePublicBoardMembersCount = activeBoardMembers.Where(b => b.SectorId == (int)BoardSector.Public).Count();
			if (activePublicBoardMembersCount > agencyDTO.PublicBoardMembers)
			{
				return new SaveOrganizationResultsViewModel { Success = false, Message = "You must remove board members before reducing the public sector count." };
			}
			var activePrivateBoardMembersCount = activeBoardMembers.Where(b => b.SectorId == (int)BoardSector.Private).Count();
			if (activePrivateBoardMembersCount > agencyDTO.PrivateBoardMembers)
			{
				return new SaveOrganizationResultsViewModel { Success = false, Message = "You must remove board members before reducing the private sector count." };
			}
			var activeLowIncomeBoardMembersCount = activeBoardMembers.Where(b => b.SectorId == (int)BoardSector.LowIncome).Count();
			if (activeLowIncomeBoardMembersCount > agencyDTO.LowIncomeBoardMembers)
			{
				return new SaveOrganizationResultsViewModel { Success = false, Message = "You must remove board members before reducing the low income sector count." };
			}

			return new SaveOrganizationResultsViewModel { Success = true };
		}

		private bool _IsNullOrZero(int? val)
		{
			return (val == null || val == 0);
		}

		/// <summary>
		/// Old counts are ints and the DTO values are nullable, so a null new value never equals
		/// the old count and is reported as a change.
		/// </summary>
		private bool _BoardCompositionChanged(AgencyDTO agencyDTO, int oldMaxBoardMembers, int oldPublicBoardMembers, int oldPrivateBoardMembers, int oldLowIncomeBoardMembers)
		{
			if (oldMaxBoardMembers != agencyDTO.MaxBoardMembers) return true;
			if (oldPublicBoardMembers != agencyDTO.PublicBoardMembers) return true;
			if (oldPrivateBoardMembers != agencyDTO.PrivateBoardMembers) return true;
			if (oldLowIncomeBoardMembers != agencyDTO.LowIncomeBoardMembers) return true;

			return false;
		}

		/// <summary>
		/// Growth adds one open vacancy per extra seat, dated now. For example, old 5 and new 8 add
		/// three. Shrinking removes the earliest-started open vacancies (no EndDate), e.g. old 8
		/// and new 6 remove two. If fewer open vacancies exist, only those are removed. Each call
		/// commits its own changes.
		/// </summary>
		private void _UpdateBoardVacancies(int agencyId, BoardSector sector, int oldCount, int newCount)
		{

			if (newCount > oldCount)
			{
				var additional = newCount - oldCount;
				for (int i = 1; i <= additional; i++)
				{
					var newVacancy = new BoardVacancy { SectorId = (int)sector, StartDate = DateTime.Now, AgencyId = agencyId };
					_context.Add(newVacancy);
				}
			}
			if (newCount < oldCount)
			{
				var toDelete = oldCount - newCount;
				var toDeleteVacancies = _context.BoardVacancies.Where(v => v.AgencyId == agencyId && v.SectorId == (int)sector && v.EndDate == null).OrderBy(v => v.StartDate).Take(toDelete);
				_context.BoardVacancies.RemoveRange(toDeleteVacancies);
			}
			_context.SaveChanges();
		}

		/// <summary>
		/// Builds an HTML table comparing the previous and current counts. A null current count
		/// renders as an empty cell, because Nullable ToString returns an empty string.
		/// </summary>
		private string _GetBoardCompositionChangedEmailBody(AgencyDTO agencyDTO, int oldMaxBoardMembers, int oldPublicBoardMembers, int oldPrivateBoardMembers, int oldLowIncomeBoardMembers)
		{
			var body = "<style type='text/css'>.board-changes {margin:auto;border-collapse:collapse; font-family:Calibri; sans-serif;} .board-changes td{border: 1px solid #D3D3D3;padding: .5em 1em;text-align:center;}</style>";
			body += agencyDTO.AgencyName + " has updated their board composition: ";
			body += "<Table Class=board-changes>";
			body += "<tr><td></td><td>Total</td><td>Public Sector</td><td>Private Sector</td><td>Low Income Sector</td></tr>";

			body += "<tr><td>Previous</td>";
			body += "<td>" + oldMaxBoardMembers.ToString() + "</td>";
			body += "<td>" + oldPublicBoardMembers.ToString() + "</td>";
			body += "<td>" + oldPrivateBoardMembers.ToString() + "</td>";
			body += "<td>" + oldLowIncomeBoardMembers.ToString() + "</td>";
			body += "</tr>";

			body += "<tr><td>Current</td>";
			body += "<td>" + agencyDTO.MaxBoardMembers.ToString() + "</td>";
			body += "<td>" + agencyDTO.PublicBoardMembers.ToString() + "</td>";
			body += "<td>" + agencyDTO.PrivateBoardMembers.ToString() + "</td>";
			body += "<td>" + agencyDTO.LowIncomeBoardMembers.ToString() + "</td>";
			body += "</tr>";

			body += "</table>";

			return body;
		}

		/// <summary>
		/// Admin only. An admin cannot dispose their own agency, and the agency needs a
		/// LastReportId first. Flagging the agency and all its active users commits in one
		/// SaveChanges.
		/// </summary>
		public void DisposeOrganization(int agencyId, Guid userLoginGuid)
		{
			User loggedInUser = _GetLoggedInUser(userLoginGuid);
			if (loggedInUser.UserTypeId != (int)UserTypeEnum.SystemAdministrator) throw new Exception("Invalid Permissions");
			if (agencyId == loggedInUser.AgencyId) throw new Exception("Invalid Permissions");
			var agency = _context.Agencies.Single(a => a.AgencyId == agencyId);
			if (agency.Disposed == true) throw new Exception("Already disposed");
			if (agency.LastReportId == null) throw new Exception("No LastReportID Set");
			agency.Disposed = true;
			var users = _context.Users.Where(u => u.AgencyId == agencyId).Where(u => u.Disposed == null || u.Disposed == false).ToList();
			foreach (var user in users)
			{
				user.Disposed = true;
			}
			_context.SaveChanges();
		}

		/// <summary>
		/// Clears only the agency's flag; users disposed with it stay disposed.
		/// </summary>
		public void RestoreOrganization(int agencyId, Guid userLoginGuid)
		{
			User loggedInUser = _GetLoggedInUser(userLoginGuid);
			if (loggedInUser.UserTypeId != (int)UserTypeEnum.SystemAdministrator) throw new Exception("Invalid Permissions");
			var agency = _context.Agencies.Single(a => a.AgencyId == agencyId);
			if (agency.Disposed != true) throw new Exception("not disposed");
			agency.Disposed = false;
			_context.SaveChanges();
		}
	}
}
