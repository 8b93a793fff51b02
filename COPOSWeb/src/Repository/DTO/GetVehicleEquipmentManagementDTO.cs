/*
 * Holds the query state for the vehicle and equipment management page. It has separate sort
 * columns and directions for active and disposed equipment and vehicles, and flags for whether the
 * disposed lists show. It also names the agency, report and work type, and carries the signed-in
 * user with a masquerading flag.
 */
namespace COPOSWeb.Repository.DTO
{
    public class GetVehicleEquipmentManagementDTO
    {
        public string EquipmentSortColumn { get; set; }
        public string EquipmentSortDirection { get; set; }
        public string DisposedEquipmentSortColumn { get; set; }
        public string DisposedEquipmentSortDirection { get; set; }
        public bool DisposedEquipmentVisible { get; set; }
        public string VehicleSortColumn { get; set; }
        public string VehicleSortDirection { get; set; }
        public string DisposedVehicleSortColumn { get; set; }
        public string DisposedVehicleSortDirection { get; set; }
        public bool DisposedVehiclesVisible { get; set; }
        public int? AgencyId { get; set; }
        public int ReportId { get; set; }
        public bool IsMasquerading { get; set; }
	    public int WorkTypeId { get; set; }
	    /// <summary>
	    /// Carries a full User object rather than a user id.
	    /// </summary>
	    public User LoggedInUser { get; set; }
    }
}
