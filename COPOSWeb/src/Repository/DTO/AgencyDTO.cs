/*
 * Holds a flat copy of an Agency record for use outside the entity layer. The constructor that
 * takes an Agency copies each scalar value one-to-one and turns each related county entity into an
 * AgencyCountyDTO. The parameterless constructor sets nothing, so every property keeps its
 * default. The logo bytes and selected work types are not filled by either constructor and stay
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace COPOSWeb.Repository.DTO
{
    public class AgencyDTO
    {
        public int AgencyId { get; set; }

        public string? AgencyName { get; set; }

        public string? Address { get; set; }

        public string? City { get; set; }

        public string? State { get; set; }

        public string? Url { get; set; }

        public string? AgencyExt { get; set; }

        public string? AgencyPhone { get; set; }

        public string? ContactPhone { get; set; }

        public DateTime? LastLogin { get; set; }

        public string? Address2 { get; set; }

        public string? CrisisContact { get; set; }

        public string? CrisisPhone { get; set; }

        public string? CrisisEmail { get; set; }

        public string? Ein { get; set; }

        public string? Uei { get; set; }

        public string? Sap { get; set; }

        public int? OrganizationType { get; set; }

        public string? ZipExt { get; set; }

        public string? Zip { get; set; }

        public bool? Disposed { get; set; }

        public int? Isid { get; set; }

        public int? RegionId { get; set; }

        public int? MaxBoardMembers { get; set; }

        public int? PublicBoardMembers { get; set; }

        public int? PrivateBoardMembers { get; set; }

        public int? LowIncomeBoardMembers { get; set; }

        public int? FirstReportId { get; set; }

        public int? LastReportId { get; set; }

        public string? ShortText { get; set; }

        public string? WAPShortText { get; set; }

        public string? NascspAgencyName { get; set; }

        public string? LogoFileName { get; set; }

        public int? SpecialistId { get; set; }

        public int? BackupSpecialistId { get; set; }

        public int? WeatherizationMonitorId { get; set; }

        public int? BackupWeatherizationMonitor1Id { get; set; }

        public int? BackupWeatherizationMonitor2Id { get; set; }

        public string? ContractNumber { get; set; }

        public DateTime? ContractStartDate { get; set; }

        public DateTime? ContractEndDate { get; set; }

        public string? Domains { get; set; }

        // General
        public byte[]? UploadedLogoFile { get; set; }

        // Work Types and Counties
        public List<AgencyCountyDTO>? AgencyCounties { get; set; }
        /// <summary>
        /// Neither constructor assigns this list or UploadedLogoFile, so both stay null on a
        /// freshly built DTO.
        /// </summary>
        public List<WorkTypeDTO>? SelectedWorkTypes { get; set; }


        /// <summary>
        /// Leaves AgencyId at 0 and every nullable property at null.
        /// </summary>
        public AgencyDTO() { }

        /// <summary>
        /// The agency argument must not be null, because the first assignment reads from it and
        /// would throw a NullReferenceException.
        /// </summary>
        public AgencyDTO(Agency agency)
        {
            // Values are copied as they stand, with no trimming, validation or defaulting, so a
            // null on the entity stays null here. For example, an entity with City null and Zip
            // "12345" gives a DTO with City null and Zip "12345".
            AgencyId = agency.AgencyId;
            AgencyName = agency.AgencyName;
            Address = agency.Address;
            City = agency.City;
            State = agency.State;
            Url = agency.Url;
            AgencyExt = agency.AgencyExt;
            AgencyPhone = agency.AgencyPhone;
            ContactPhone = agency.ContactPhone;
            LastLogin = agency.LastLogin;
            Address2 = agency.Address2;
            CrisisContact = agency.CrisisContact;
            CrisisPhone = agency.CrisisPhone;
            CrisisEmail = agency.CrisisEmail;
            Ein = agency.Ein;
            Uei = agency.Uei;
            Sap = agency.Sap;
            OrganizationType = agency.OrganizationType;
            ZipExt = agency.ZipExt;
            Zip = agency.Zip;
            Disposed = agency.Disposed;
            Isid = agency.Isid;
            RegionId = agency.RegionId;
            MaxBoardMembers = agency.MaxBoardMembers;
            PublicBoardMembers = agency.PublicBoardMembers;
            PrivateBoardMembers = agency.PrivateBoardMembers;
            LowIncomeBoardMembers = agency.LowIncomeBoardMembers;
            FirstReportId = agency.FirstReportId;
            LastReportId = agency.LastReportId;
            ShortText = agency.ShortText;
            WAPShortText = agency.WAPShortText;
            NascspAgencyName = agency.NascspAgencyName;
            LogoFileName = agency.LogoFileName;
            SpecialistId = agency.SpecialistId;
            BackupSpecialistId = agency.BackupSpecialistId;
            WeatherizationMonitorId = agency.WeatherizationMonitorId;
            BackupWeatherizationMonitor1Id = agency.BackupWeatherizationMonitor1Id;
            BackupWeatherizationMonitor2Id = agency.BackupWeatherizationMonitor2Id;
            ContractNumber = agency.ContractNumber;
            ContractStartDate = agency.ContractStartDate;
            ContractEndDate = agency.ContractEndDate;
            Domains = agency.Domains;

            // If the entity's county collection is null, AgencyCounties stays null rather than
            // becoming an empty list. An empty collection produces an empty list, and callers must
            // handle both cases. ToList builds a new list of new AgencyCountyDTO objects, so
            // adding to or removing from this list does not change the entity's collection.
            if (agency.AgencyCounties != null)
            {
                AgencyCounties = agency.AgencyCounties.Select(ac => new AgencyCountyDTO(ac)).ToList();
            }

        }

    }
}
