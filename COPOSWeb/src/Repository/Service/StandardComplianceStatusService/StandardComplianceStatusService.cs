/*
 * Reads rows of the standard compliance status view and wraps each one in a DTO, for one agency
 * and standard, for one agency, or for all agencies. The two list readers share one ordering step,
 * so both return rows in the same order.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;

namespace COPOSWeb.Repository.Service.StandardComplianceStatusService
{
    /// <summary>
    /// Reads the compliance status view, ordered as the standards are listed: by category, then by
    /// standard.
    /// </summary>
    public class StandardComplianceStatusService : IStandardComplianceStatusService
    {
        private readonly COPOSWebContext _context;

        public StandardComplianceStatusService(COPOSWebContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Null when the agency or the standard doesn't exist.
        /// </summary>
        public StandardComplianceStatusDTO GetStandardComplianceStatus(int agencyId, int standardId)
        {
            // SingleOrDefault throws if the view holds more than one row for the same agency and
            // standard.
            var status = _context.VWStandardComplianceStatuses.SingleOrDefault(s => s.AgencyId == agencyId && s.StandardId == standardId);
            return status == null ? null : new StandardComplianceStatusDTO(status);
        }

        public List<StandardComplianceStatusDTO> GetStandardComplianceStatuses(int agencyId)
        {
            return _GetStatuses(_context.VWStandardComplianceStatuses.Where(s => s.AgencyId == agencyId));
        }

        public List<StandardComplianceStatusDTO> GetStandardComplianceStatuses()
        {
            return _GetStatuses(_context.VWStandardComplianceStatuses);
        }

        private List<StandardComplianceStatusDTO> _GetStatuses(IQueryable<VWStandardComplianceStatus> statuses)
        {
            // Agency is sorted first, so in the all-agency list each agency's rows stay together
            // in category, then standard order. The rows are read before the DTOs are built in
            // memory.
            return statuses.OrderBy(s => s.AgencyId).ThenBy(s => s.CategoryOrder).ThenBy(s => s.StandardOrder)
                .ToList()
                .Select(s => new StandardComplianceStatusDTO(s))
                .ToList();
        }
    }
}
