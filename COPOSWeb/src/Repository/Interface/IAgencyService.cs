/*
 * Returns the agency list for masquerading, given a report and work type plus flags to include
 * disposed agencies or ignore the work type.
 */
using COPOSWeb.Enums;
using COPOSWeb.Repository.ViewModel;
using COPOSWeb.Repository.ViewModel.AgencyMasquerade;

namespace COPOSWeb.Repository.Interface
{
    public interface IAgencyService
    {
        AgencyMasqueradeViewModel GetAgenciesForMasquerade(int reportId, int workTypeId, bool includeAllDisposed, bool ignoreWorkType, User user);
    }
}
