/*
 * Declares the work plan allocation operations for a report. Each one, whether it reads or writes,
 * returns a WorkPlanAllocationManagementViewModel, so a caller can rebuild the management screen
 * from the result of any call.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel.WorkPlanAllocation;

namespace COPOSWeb.Repository.Interface
{
    public interface IWorkPlanAllocationService
    {
        WorkPlanAllocationManagementViewModel GetWorkPlanAllocationManagementViewModel(int reportId, Guid userLoginGuid);
        WorkPlanAllocationManagementViewModel UpdateWorkPlanAllocation(UpdateWorkPlanAllocationDTO updateWorkPlanAllocation, Guid userLoginGuid);
        WorkPlanAllocationManagementViewModel DeleteWorkPlanAllocation(int workPlanAllocationId, Guid userLoginGuid);
        WorkPlanAllocationManagementViewModel UpdateWorkPlanAllocationAgencyAmount(UpdateWorkPlanAllocationAgencyAmountDTO updateWorkPlanAllocationAgencyAmount, Guid userLoginGuid);
        WorkPlanAllocationManagementViewModel SubmitWorkPlanToAgencies(SubmitWorkPlanToAgenciesDTO submitWorkPlanToAgencies, Guid userLoginGuid);
        WorkPlanAllocationManagementViewModel SaveProductionPlanContractInfo(SaveProductionPlanContractInfoDTO saveProductionPlanContractInfo, Guid userLoginGuid);
        /// <summary>
        /// Unlike the other members, which take the caller's login Guid, this one takes a User
        /// object to identify who is acting.
        /// </summary>
        WorkPlanAllocationManagementViewModel SaveWapContractNumber(SaveWapContractNumberDTO saveWapContractNumber, User user);
    }
}
