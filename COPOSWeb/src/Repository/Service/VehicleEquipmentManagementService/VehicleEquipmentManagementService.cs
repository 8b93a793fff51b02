/*
 * Builds the vehicle and equipment page for one work type and moves single items through their
 * disposal steps, keeping agency alerts in step with each step. The page method loads agencies,
 * funding sources and lookup lists into memory once, then builds per-status lists and sorts them
 * by reflection on the DTO properties the page names. Every write goes through _GetEquipment or
 * _GetVehicle, so the agency check runs before anything changes, and _CheckStatus then rejects
 * records not in the allowed states. Each public write calls SaveChanges itself, and _AddAlert
 * saves again on its own.
 */
using COPOSWeb.Enums;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.VehicleEquipmentManagement;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository.Service.VehicleEquipmentManagementService;

/// <summary>
/// An item is Active (or SentBack after a denied disposal), then PendingDisposal once the agency
/// asks to dispose of it, then Disposed when an administrator approves; a reason marked HardDelete
/// removes the record instead. Restore takes a disposed item back to Active.
/// </summary>
public class VehicleEquipmentManagementService(COPOSWebContext context, IAlertService alertService) : IVehicleEquipmentManagementService
{
    /// <summary>
    /// Shared by every method; the writes commit at once, so nothing is held over between calls.
    /// </summary>
    private readonly COPOSWebContext _context = context;
    private readonly IAlertService _alertService = alertService;

    public VehicleEquipmentManagementViewModel GetVehicleEquipmentManagementViewModel(GetVehicleEquipmentManagementDTO getVehicleEquipmentManagement)
    {
        var get = getVehicleEquipmentManagement;
        var user = get.LoggedInUser;
        var isSystemAdmin = user.IsUserType(UserTypeEnum.SystemAdministrator);
        // A system administrator sees all agencies unless masquerading, in which case the list
        // narrows to one agency as it would for an agency user.
        var allAgencies = isSystemAdmin && !get.IsMasquerading;
        // With no agency asked for, the user's own agency is used; for example, an agency user of
        // agency 7 gets 7 with no AgencyId, and the throw below when asking for 9.
        var agencyId = get.AgencyId ?? user.AgencyId;
        if (!isSystemAdmin && agencyId != user.AgencyId) throw new Exception("Invalid Permissions");

        // Whole tables are loaded as dictionaries so the per-row projections below need no
        // queries; an id missing from them throws KeyNotFoundException during projection.
        var agencies = _context.Agencies.ToDictionary(a => a.AgencyId);
        var fundingSources = _context.FundingSources.ToDictionary(f => f.Id);
        // Ordered by name so the lists handed to the page below come out alphabetical.
        var equipmentDisposalReasons = _context.EquipmentDisposalReasons.OrderBy(r => r.Name).ToList();
        var vehicleDisposalReasons = _context.VehicleDisposalReasons.OrderBy(r => r.Name).ToList();
        var vehicleTypes = _context.VehicleTypes.OrderBy(t => t.Name).ToList();
        // Enum.ToString gives the member name, or the number as text for an id the enum does not
        // define; no condition gives an empty string.
        string ConditionName(int? conditionId) => conditionId == null ? "" : ((VehicleEquipmentConditionEnum)conditionId).ToString();

        // Loaded once and filtered in memory by EquipmentOfStatus, with funding links included so
        // each DTO is built without another query.
        var equipment = _context.Equipments.Include(e => e.EquipmentFundingSources)
            .Where(e => e.WorkTypeId == get.WorkTypeId && (allAgencies || e.AgencyId == agencyId))
            .ToList();
        // When include is false the helper returns an empty list without building any DTO; this is
        // how hidden disposed lists stay empty. The statuses act as an OR, e.g. Active plus
        // SentBack.
        List<EquipmentDTO> EquipmentOfStatus(bool include, params VehicleEquipmentStatusEnum[] statuses) => !include ? new List<EquipmentDTO>() : equipment
            .Where(e => statuses.Contains((VehicleEquipmentStatusEnum)e.StatusId))
            .Select(e => new EquipmentDTO(e, e.EquipmentFundingSources.Select(f => fundingSources[f.FundingSourceId]).ToList(), agencies[e.AgencyId])
            {
                ConditionDisplay = ConditionName(e.ConditionId),
                DisposalReasonDisplay = equipmentDisposalReasons.FirstOrDefault(r => r.Id == e.DisposalReasonId)?.Name ?? ""
            }).ToList();

        // Same loading as equipment, filtered by work type and, unless all agencies are shown, by
        // agency.
        var vehicles = _context.Vehicles.Include(v => v.VehicleFundingSources)
            .Where(v => v.WorkTypeId == get.WorkTypeId && (allAgencies || v.AgencyId == agencyId))
            .ToList();
        // Funding links are split by IsCurrent into current and original lists, matching the flags
        // SaveVehicle writes.
        List<VehicleDTO> VehiclesOfStatus(bool include, params VehicleEquipmentStatusEnum[] statuses) => !include ? new List<VehicleDTO>() : vehicles
            .Where(v => statuses.Contains((VehicleEquipmentStatusEnum)v.StatusId))
            .Select(v => new VehicleDTO(v,
                v.VehicleFundingSources.Where(f => f.IsCurrent).Select(f => fundingSources[f.FundingSourceId]).ToList(),
                v.VehicleFundingSources.Where(f => !f.IsCurrent).Select(f => fundingSources[f.FundingSourceId]).ToList(),
                agencies[v.AgencyId])
            {
                TypeDisplay = vehicleTypes.FirstOrDefault(t => t.Id == v.VehicleTypeId)?.Name ?? "",
                DisposalReasonDisplay = vehicleDisposalReasons.FirstOrDefault(r => r.Id == v.DisposalReasonId)?.Name ?? ""
            }).ToList();

        var model = new VehicleEquipmentManagementViewModel
        {
            AllAgencies = allAgencies,
            IsMasquerading = get.IsMasquerading,
            IsSystemAdmin = isSystemAdmin,
            WorkTypeName = _context.WorkTypes.Where(t => t.Id == get.WorkTypeId).Select(t => t.Name).SingleOrDefault() ?? "",
            FundingSources = fundingSources.Values.Where(f => f.WorkTypeId == get.WorkTypeId && f.ForVehicleEquipment == true).OrderBy(f => f.Name).Select(f => new FundingSourceDTO(f)).ToList(),
            Conditions = Enum.GetValues<VehicleEquipmentConditionEnum>().Select(c => new VehicleEquipmentConditionDTO { Id = (int)c, Name = c.ToString() }).ToList(),
            VehicleTypes = vehicleTypes.Select(t => new VehicleTypeDTO { Id = t.Id, Name = t.Name }).ToList(),
            EquipmentDisposalReasons = equipmentDisposalReasons.Where(r => r.WorkTypeId == null || r.WorkTypeId == get.WorkTypeId).Select(r => new EquipmentDisposalReasonDTO { Id = r.Id, WorkTypeId = r.WorkTypeId, Name = r.Name, HardDelete = r.HardDelete }).ToList(),
            VehicleDisposalReasons = vehicleDisposalReasons.Where(r => r.WorkTypeId == null || r.WorkTypeId == get.WorkTypeId).Select(r => new VehicleDisposalReasonDTO { Id = r.Id, WorkTypeId = r.WorkTypeId, Name = r.Name, HardDelete = r.HardDelete, TransferredToAnotherAgency = r.TransferredToAnotherAgency }).ToList(),
            PendingDisposalEquipment = EquipmentOfStatus(true, VehicleEquipmentStatusEnum.PendingDisposal),
            PendingDisposalVehicles = VehiclesOfStatus(true, VehicleEquipmentStatusEnum.PendingDisposal)
        };

        // Without a sort column from the page, the lists sort by date and the page is told so.
        if (string.IsNullOrEmpty(get.EquipmentSortColumn)) model.DefaultEquipmentSortColumn = "DateAquired";
        if (string.IsNullOrEmpty(get.VehicleSortColumn)) model.DefaultVehicleSortColumn = "ApprovalDate";
        // Active and SentBack share the main list, so an item whose disposal was returned shows
        // again among active items.
        model.Equipment = _Sort(EquipmentOfStatus(true, VehicleEquipmentStatusEnum.Active, VehicleEquipmentStatusEnum.SentBack), get.EquipmentSortColumn ?? model.DefaultEquipmentSortColumn, get.EquipmentSortDirection);
        // Disposed lists fall back to the same default column as their active list; when hidden
        // they are empty, and sorting an empty list costs nothing.
        model.DisposedEquipment = _Sort(EquipmentOfStatus(get.DisposedEquipmentVisible, VehicleEquipmentStatusEnum.Disposed), get.DisposedEquipmentSortColumn ?? model.DefaultEquipmentSortColumn, get.DisposedEquipmentSortDirection);
        model.Vehicles = _Sort(VehiclesOfStatus(true, VehicleEquipmentStatusEnum.Active, VehicleEquipmentStatusEnum.SentBack), get.VehicleSortColumn ?? model.DefaultVehicleSortColumn, get.VehicleSortDirection);
        model.DisposedVehicles = _Sort(VehiclesOfStatus(get.DisposedVehiclesVisible, VehicleEquipmentStatusEnum.Disposed), get.DisposedVehicleSortColumn ?? model.DefaultVehicleSortColumn, get.DisposedVehicleSortDirection);

        // Equipment and vehicles awaiting approval are merged into one list ordered by disposal
        // date; each row sets only EquipmentId or VehicleId, and Type says which.
        model.PendingDisposalRecords = model.PendingDisposalEquipment
            .Select(e => new PendingDisposalVehicleEquipmentModel { EquipmentId = e.Id, AgencyShortName = e.AgencyShortName, AgencyName = e.AgencyName, DisposalDate = e.DisposalDate, Type = "Equipment", Description = e.Description, DisposalReason = e.DisposalReasonDisplay })
            .Concat(model.PendingDisposalVehicles
                .Select(v => new PendingDisposalVehicleEquipmentModel { VehicleId = v.Id, AgencyShortName = v.AgencyShortName, AgencyName = v.AgencyName, DisposalDate = v.DisposalDate, Type = "Vehicle", Description = $"{v.Year} {v.Make} {v.Vin}".Trim(), DisposalReason = v.DisposalReasonDisplay }))
            .OrderBy(r => r.DisposalDate)
            .ToList();

        return model;
    }

    /// <summary>
    /// Sorts by the DTO property the page's column names; columns shown from lookups sort by their
    /// display text.
    /// </summary>
    private static List<T> _Sort<T>(List<T> rows, string column, string direction)
    {
        // Page column names that are shown from lookups map to their display properties; any other
        // name is used directly as the property name, and null becomes an empty name that matches
        // no property.
        var property = typeof(T).GetProperty(column switch
        {
            "Agency" => "AgencyShortName",
            "Condition" => "ConditionDisplay",
            "FundingSource" => "FundingSourceDisplay",
            "DisposalReason" => "DisposalReasonDisplay",
            "Type" => "TypeDisplay",
            _ => column ?? ""
        });
        // A column with no matching property leaves the rows in their loaded order instead of
        // failing.
        if (property == null) return rows;
        // Only "desc" sorts descending; any other direction, null included, sorts ascending on the
        // boxed property values.
        return direction == "desc" ? rows.OrderByDescending(r => property.GetValue(r)).ToList() : rows.OrderBy(r => property.GetValue(r)).ToList();
    }

    private void _CheckAgency(int agencyId, User user)
    {
        // System administrators pass for any agency; other users only for their own.
        if (!user.IsUserType(UserTypeEnum.SystemAdministrator) && agencyId != user.AgencyId) throw new Exception("Invalid Permissions");
    }

    private void _CheckStatus(int statusId, params VehicleEquipmentStatusEnum[] statuses)
    {
        // The message names the status found, e.g. editing a disposed item throws "Invalid status:
        // Disposed".
        if (!statuses.Contains((VehicleEquipmentStatusEnum)statusId)) throw new Exception("Invalid status: " + (VehicleEquipmentStatusEnum)statusId);
    }

    private void _AddAlert(int agencyId, int workTypeId, AlertType alertType, int relatedRecordId, string alertText, string description, bool isProgramSpecialistAlert)
    {
        // New alerts start unworked and visible and are saved at once, apart from the caller's own
        // save.
        _context.Alerts.Add(new Alert
        {
            AgencyId = agencyId,
            WorkTypeId = workTypeId,
            AlertType = (int)alertType,
            RelatedRecordId = relatedRecordId,
            AlertText = alertText,
            Description = description,
            IsProgramSpecialistAlert = isProgramSpecialistAlert,
            CreatedDate = DateTime.Now,
            Worked = false,
            Hidden = false
        });
        _context.SaveChanges();
    }

    private Equipment _GetEquipment(int equipmentId, User user)
    {
        // Single throws when no row has the id, before any agency check runs.
        var equipment = _context.Equipments.Single(e => e.Id == equipmentId);
        _CheckAgency(equipment.AgencyId, user);
        return equipment;
    }

    private Vehicle _GetVehicle(int vehicleId, User user)
    {
        var vehicle = _context.Vehicles.Single(v => v.Id == vehicleId);
        _CheckAgency(vehicle.AgencyId, user);
        return vehicle;
    }

    public bool SaveEquipment(EquipmentDTO equipment, User user, int workTypeId)
    {
        Equipment record;
        // Id 0 means a new record; it takes the saving user's agency and starts Active.
        if (equipment.Id == 0)
        {
            record = new Equipment { AgencyId = user.AgencyId, WorkTypeId = workTypeId, StatusId = (int)VehicleEquipmentStatusEnum.Active };
            _context.Equipments.Add(record);
        }
        else
        {
            record = _GetEquipment(equipment.Id, user);
            // Only Active or SentBack records can be edited; pending or disposed ones throw.
            _CheckStatus(record.StatusId, VehicleEquipmentStatusEnum.Active, VehicleEquipmentStatusEnum.SentBack);
            // Existing funding links are deleted and replaced below, so the ids sent are the
            // complete new set; a null list leaves none.
            _context.EquipmentFundingSources.RemoveRange(_context.EquipmentFundingSources.Where(f => f.EquipmentId == equipment.Id));
        }

        record.DateAquired = equipment.DateAquired;
        record.MelbenexSticker = equipment.MelbenexSticker;
        record.MfgSerial = equipment.MfgSerial;
        record.ContractNumber = equipment.ContractNumber;
        record.DoeAward = equipment.DoeAward;
        record.AcquisitionCost = equipment.AcquisitionCost;
        record.Description = equipment.Description;
        record.ConditionId = equipment.ConditionId;
        // A null comment is stored as an empty string.
        record.Comments = equipment.Comments ?? "";
        record.EquipmentFundingSources = (equipment.FundingSourceIds ?? new List<int>()).Select(id => new EquipmentFundingSource { FundingSourceId = id }).ToList();
        // One save commits the insert or the link removal together with the new links.
        _context.SaveChanges();
        return true;
    }

    public bool RequestEquipmentDisposal(EquipmentDTO disposeEquipment, User user)
    {
        var equipment = _GetEquipment(disposeEquipment.Id, user);
        _CheckStatus(equipment.StatusId, VehicleEquipmentStatusEnum.Active, VehicleEquipmentStatusEnum.SentBack);
        equipment.DisposalDate = disposeEquipment.DisposalDate;
        equipment.DisposalReasonId = disposeEquipment.DisposalReasonId;
        equipment.SalePrice = disposeEquipment.SalePrice;
        // Disposal date, reason and sale price are stored with the request, before any approval.
        equipment.StatusId = (int)VehicleEquipmentStatusEnum.PendingDisposal;
        _context.SaveChanges();

        // Any earlier returned-request alert for this item is closed, so a resubmission after
        // SentBack leaves nothing open.
        _alertService.SetAlertsOfTypeWorked(equipment.AgencyId, AlertType.AgencyEquipmentDisposalRequestReturned, equipment.Id);
        // Flagged as a program specialist alert with the item's description as its text.
        _AddAlert(equipment.AgencyId, equipment.WorkTypeId, AlertType.MelbenexEquipmentDisposalRequestSubmitted, equipment.Id, "Equipment Disposal Request Submitted", equipment.Description, true);
        return true;
    }

    public bool ProcessEquipmentDisposal(ProcessEquipmentDisposalDTO processEquipmentDisposal, User user)
    {
        // Processing needs a system administrator, who then passes the agency check for any
        // agency.
        if (!user.IsUserType(UserTypeEnum.SystemAdministrator)) throw new Exception("Invalid Permissions");
        var equipment = _GetEquipment(processEquipmentDisposal.EquipmentId, user);
        _CheckStatus(equipment.StatusId, VehicleEquipmentStatusEnum.PendingDisposal);
        // The submitted alert is closed whether the request is approved or returned.
        _alertService.SetAlertsOfTypeWorked(equipment.AgencyId, AlertType.MelbenexEquipmentDisposalRequestSubmitted, equipment.Id);

        // A returned request keeps its disposal date, reason and price, becomes SentBack, and
        // sends the comments to the agency in an alert that is not a program specialist alert.
        if (!processEquipmentDisposal.Approve)
        {
            equipment.StatusId = (int)VehicleEquipmentStatusEnum.SentBack;
            _context.SaveChanges();
            _AddAlert(equipment.AgencyId, equipment.WorkTypeId, AlertType.AgencyEquipmentDisposalRequestReturned, equipment.Id, "Equipment Disposal Request Returned", processEquipmentDisposal.Comments, false);
            return true;
        }

        // A reason marked HardDelete removes the row; a null reason id matches no reason, so the
        // item becomes Disposed.
        if (_context.EquipmentDisposalReasons.Any(r => r.Id == equipment.DisposalReasonId && r.HardDelete))
            _context.Equipments.Remove(equipment);
        else
            equipment.StatusId = (int)VehicleEquipmentStatusEnum.Disposed;
        _context.SaveChanges();
        return true;
    }

    public bool RestoreEquipment(int equipmentId, User user)
    {
        var equipment = _GetEquipment(equipmentId, user);
        // Only disposed items can be restored; pending ones must be processed first.
        _CheckStatus(equipment.StatusId, VehicleEquipmentStatusEnum.Disposed);
        equipment.StatusId = (int)VehicleEquipmentStatusEnum.Active;
        // Disposal fields are cleared so a later request starts from nothing.
        equipment.DisposalDate = null;
        equipment.DisposalReasonId = null;
        equipment.SalePrice = null;
        _context.SaveChanges();
        return true;
    }

    public bool SaveVehicle(VehicleDTO vehicle, User user, int workTypeId)
    {
        Vehicle record;
        if (vehicle.Id == 0)
        {
            // As with equipment, new vehicles take the user's agency and start Active.
            record = new Vehicle { AgencyId = user.AgencyId, WorkTypeId = workTypeId, StatusId = (int)VehicleEquipmentStatusEnum.Active };
            _context.Vehicles.Add(record);
        }
        else
        {
            record = _GetVehicle(vehicle.Id, user);
            _CheckStatus(record.StatusId, VehicleEquipmentStatusEnum.Active, VehicleEquipmentStatusEnum.SentBack);
            // Both current and original funding links are removed here, since both lists are
            // rewritten below.
            _context.VehicleFundingSources.RemoveRange(_context.VehicleFundingSources.Where(f => f.VehicleId == vehicle.Id));
        }

        record.ApprovalDate = vehicle.ApprovalDate;
        record.PurchaseDate = vehicle.PurchaseDate;
        record.LeaseDate = vehicle.LeaseDate;
        record.Title = vehicle.Title;
        record.Vin = vehicle.Vin;
        record.Make = vehicle.Make;
        record.Year = vehicle.Year;
        record.Dealer = vehicle.Dealer;
        record.MelbenexLien = vehicle.MelbenexLien;
        record.MelbenexTitle = vehicle.MelbenexTitle;
        record.ConditionId = vehicle.ConditionId;
        record.VehicleTypeId = vehicle.VehicleTypeId;
        record.Cost = vehicle.Cost;
        record.DoeAwardNumber = vehicle.DoeAwardNumber;
        record.Costars = vehicle.Costars;
        record.Bid = vehicle.Bid;
        record.ProgramVehicleUse = vehicle.ProgramVehicleUse;
        // Copied as given, null included.
        record.Comments = vehicle.Comments;
        // Current and original funding sources are stored in one collection, told apart by
        // IsCurrent; an id sent in both lists gives two rows.
        record.VehicleFundingSources = (vehicle.CurrentFundingSourceIds ?? new List<int>()).Select(id => new VehicleFundingSource { FundingSourceId = id, IsCurrent = true })
            .Concat((vehicle.OriginalFundingSourceIds ?? new List<int>()).Select(id => new VehicleFundingSource { FundingSourceId = id, IsCurrent = false }))
            .ToList();
        _context.SaveChanges();
        return true;
    }

    public bool RequestVehicleDisposal(VehicleDTO vehicle, User user)
    {
        var record = _GetVehicle(vehicle.Id, user);
        _CheckStatus(record.StatusId, VehicleEquipmentStatusEnum.Active, VehicleEquipmentStatusEnum.SentBack);
        record.DisposalDate = vehicle.DisposalDate;
        record.DisposalReasonId = vehicle.DisposalReasonId;
        // The receiving agency is recorded with the request; RestoreVehicle clears it.
        record.AgencyReceivingTransfer = vehicle.AgencyReceivingTransfer;
        record.StatusId = (int)VehicleEquipmentStatusEnum.PendingDisposal;
        _context.SaveChanges();

        _alertService.SetAlertsOfTypeWorked(record.AgencyId, AlertType.AgencyVehicleDisposalRequestReturned, record.Id);
        // The alert text is year, make and VIN joined by spaces and trimmed, the same description
        // the pending list shows.
        _AddAlert(record.AgencyId, record.WorkTypeId, AlertType.MelbenexVehicleDisposalRequestSubmitted, record.Id, "Vehicle Disposal Request Submitted", $"{record.Year} {record.Make} {record.Vin}".Trim(), true);
        return true;
    }

    public bool ProcessVehicleDisposal(ProcessVehicleDisposalDTO processVehicleDisposal, User user)
    {
        if (!user.IsUserType(UserTypeEnum.SystemAdministrator)) throw new Exception("Invalid Permissions");
        var vehicle = _GetVehicle(processVehicleDisposal.VehicleId, user);
        _CheckStatus(vehicle.StatusId, VehicleEquipmentStatusEnum.PendingDisposal);
        _alertService.SetAlertsOfTypeWorked(vehicle.AgencyId, AlertType.MelbenexVehicleDisposalRequestSubmitted, vehicle.Id);

        if (!processVehicleDisposal.Approve)
        {
            vehicle.StatusId = (int)VehicleEquipmentStatusEnum.SentBack;
            _context.SaveChanges();
            _AddAlert(vehicle.AgencyId, vehicle.WorkTypeId, AlertType.AgencyVehicleDisposalRequestReturned, vehicle.Id, "Vehicle Disposal Request Returned", processVehicleDisposal.Comments, false);
            return true;
        }

        // As with equipment: a HardDelete reason removes the vehicle, otherwise it becomes
        // Disposed.
        if (_context.VehicleDisposalReasons.Any(r => r.Id == vehicle.DisposalReasonId && r.HardDelete))
            _context.Vehicles.Remove(vehicle);
        else
            vehicle.StatusId = (int)VehicleEquipmentStatusEnum.Disposed;
        _context.SaveChanges();
        return true;
    }

    public bool RestoreVehicle(int vehicleId, User user)
    {
        var vehicle = _GetVehicle(vehicleId, user);
        _CheckStatus(vehicle.StatusId, VehicleEquipmentStatusEnum.Disposed);
        vehicle.StatusId = (int)VehicleEquipmentStatusEnum.Active;
        vehicle.DisposalDate = null;
        vehicle.DisposalReasonId = null;
        // The transfer target goes with the other disposal fields.
        vehicle.AgencyReceivingTransfer = null;
        _context.SaveChanges();
        return true;
    }
}
