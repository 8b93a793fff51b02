/*
 * Loads, saves and disposes quality control inspector records through an Entity Framework context,
 * turning entities into DTOs for a list view. GetQualityControlInspectorViewModel picks the
 * agencies in scope, loads their inspectors with agency data and splits them into active and
 * disposed lists, each mapped by _GetQciDto, which also flags end dates that miss the three-year
 * span from certification or have already passed. Both write methods check that a
 * non-administrator's agency matches the record's before calling SaveChanges. The service disposes
 * the context when it is disposed.
 */
using COPOSWeb.Enums;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.QualityControlInspector;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository.Service.QualityControlInspectorService
{
    public class QualityControlInspectorService : IQualityControlInspectorService, IDisposable
    {
        private readonly COPOSWebContext _context;

        public QualityControlInspectorService(COPOSWebContext context)
        {
            _context = context;
        }

        public void Dispose()
        {
            _context.Dispose();
        }

        public QualityControlInspectorViewModel GetQualityControlInspectorViewModel(User loggedInUser, int agencyId, bool isMasquerading)
        {
            var viewModel = new QualityControlInspectorViewModel {
                QualityControlInspectors = new List<QualityControlInspectorDTO>(),
                DisposedQualityControlInspectors = new List<QualityControlInspectorDTO>(),
                ShowAgencyColumn = false
            };

            var agencyIds = new List<int>();
            // A system administrator who is not masquerading sees every agency whose Disposed flag
            // is null or false, with the agency column shown; anyone else, including a
            // masquerading administrator, sees only the agencyId argument.
            if (loggedInUser.IsUserType(UserTypeEnum.SystemAdministrator) && !isMasquerading)
            {
                agencyIds = _context.Agencies.Where(a => (a.Disposed == null) || (a.Disposed == false)).Select(a => a.AgencyId).ToList();
                viewModel.ShowAgencyColumn = true;
            }
            else
            {
                agencyIds.Add(agencyId);
            }

            // Include loads Agency so _GetQciDto can read its names; without it Agency would be
            // null and both names would come out empty.
            var inspectors = _context.QualityControlInspectors.Where(i => agencyIds.Contains(i.AgencyId)).Include(i => i.Agency).ToList();

            // Sorting runs in memory on the mapped DTOs, where null names have already become "",
            // first by agency short name and then by last name.
            viewModel.QualityControlInspectors = inspectors.Where(i => !i.Disposed).Select(i => _GetQciDto(i)).ToList().OrderBy(i => i.AgencyShortName).ThenBy(i => i.LastName).ToList();
            viewModel.DisposedQualityControlInspectors = inspectors.Where(i => i.Disposed).Select(i => _GetQciDto(i)).ToList().OrderBy(i => i.AgencyShortName).ThenBy(i => i.LastName).ToList();

            return viewModel;
        }

        private QualityControlInspectorDTO _GetQciDto(QualityControlInspector i)
        {
            // Null strings become "", and a missing Agency gives empty names; the short name is
            // the one for the WAP work type.
            return new QualityControlInspectorDTO {
                Id = i.Id,
                AgencyId = i.AgencyId,
                AgencyShortName = (i.Agency == null) ? "" : i.Agency.GetShortName((int)WorkTypeEnum.WAP),
                AgencyName = (i.Agency != null) ? (i.Agency.AgencyName ?? "") : "",
                FirstName = i.FirstName ?? "",
                LastName = i.LastName ?? "",
                QciNo = i.QciNo ?? "",
                CertDate = i.CertDate,
                EndDate = i.EndDate,
                Email = i.Email ?? "",
                Notes = i.Notes ?? "",
                Disposed = i.Disposed,
                EndDateOutOfRange = this._EndDateOutOfRange(i),
                EndDatePassed = this._EndDatePassed(i)
            };
        }

        public bool _EndDateOutOfRange(QualityControlInspector i)
        {
            //If can't calculate because end or cert date is null, return false
            if (!i.EndDate.HasValue || !i.CertDate.HasValue) return false;

            //Coalesce missing half of day into date for date comparison
            var endDate = i.EndDate.Value.Date;
            // AddYears clamps an invalid day, so a Feb 29 cert date gives Feb 28 three years
            // later. An end date at any time on that day, or exactly at midnight starting the next
            // day, counts as in range; any other end date is flagged.
            var certDatePlusThreeYears = i.CertDate.Value.AddYears(3).Date;

            //If end date is neither exactly 3 years after the cert date nor the start of the following day, then it's out of the 3 year range
            if ((endDate != certDatePlusThreeYears) && (i.EndDate != certDatePlusThreeYears.AddDays(1)))
            {
                return true;
            }

            return false;
        }

        public bool _EndDatePassed(QualityControlInspector i)
        {
            if (!i.EndDate.HasValue) return false;

            // Only the date parts are compared, so an end date of today is not yet passed; the
            // comparison uses local time.
            if (i.EndDate.Value.Date < DateTime.Now.Date) return true;

            return false;
        }

        public bool SaveQualityControlInspector(QualityControlInspectorDTO dto, User loggedInUser, int agencyId)
        {
            QualityControlInspector qualityControlInspector = null;

            // An Id of 0 means a new record; any other Id must match an existing row, or Single
            // throws.
            if (dto.Id != 0)
            {
                qualityControlInspector = _context.QualityControlInspectors.Single(i => i.Id == dto.Id);

                if (!loggedInUser.IsUserType(UserTypeEnum.SystemAdministrator))
                {
                    if (!(loggedInUser.AgencyId == qualityControlInspector.AgencyId))
                    {
                        throw new Exception("Invalid Permissions");
                    }
                }
            }
            else
            {
                // A new record takes the agencyId argument and starts not disposed; it is added
                // before its fields are set, so the assignments below apply to both new and
                // existing records.
                qualityControlInspector = new QualityControlInspector
                {
                    AgencyId = agencyId,
                    Disposed = false
                };

                _context.QualityControlInspectors.Add(qualityControlInspector);
            }

            qualityControlInspector.FirstName = dto.FirstName;
            qualityControlInspector.LastName = dto.LastName;
            qualityControlInspector.QciNo = dto.QciNo;
            qualityControlInspector.CertDate = dto.CertDate;
            qualityControlInspector.EndDate = dto.EndDate;
            qualityControlInspector.Email = dto.Email;
            qualityControlInspector.Notes = dto.Notes;

            // Errors surface as exceptions, so the method either returns true or throws.
            _context.SaveChanges();

            return true;
        }

        public bool SetQualityControlInspectorDisposed(QualityControlInspectorDTO dto, User loggedInUser)
        {
            var qualityControlInspector = _context.QualityControlInspectors.Single(i => i.Id == dto.Id);

            if (!loggedInUser.IsUserType(UserTypeEnum.SystemAdministrator))
            {
                if (!(loggedInUser.AgencyId == qualityControlInspector.AgencyId))
                {
                    throw new Exception("Invalid Permissions");
                }
            }

            // Only the Disposed flag is copied from the DTO, so this method can both dispose and
            // restore a record.
            qualityControlInspector.Disposed = dto.Disposed;

            _context.SaveChanges();

            return true;
        }

    }
}
