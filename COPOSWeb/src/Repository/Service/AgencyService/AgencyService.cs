/*
 * Builds the agency list that a user may masquerade as for a given report and work type. Only
 * system administrators get agencies; every other user gets an empty list along with their own
 * agency id. The query can be narrowed to one work type, and disposed agencies can be limited to
 * those that report for the given report. Results are projected to DTOs and sorted.
 */
using COPOSWeb.Enums;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.AgencyMasquerade;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace COPOSWeb.Repository.Service.AgencyService
{
    public class AgencyService : IAgencyService, IDisposable
    {
        private readonly COPOSWebContext _context; 
        private readonly IWorkPlanService _workPlanService;

        public AgencyService(COPOSWebContext context, IWorkPlanService workPlanService)
        {
            _context = context;
            _workPlanService = workPlanService;
        }
        /// <summary>
        /// Disposing the service also disposes the injected context, so nothing else should use
        /// that context afterwards.
        /// </summary>
        public void Dispose()
        {
            _context.Dispose();
        }

        public AgencyMasqueradeViewModel GetAgenciesForMasquerade(int reportId, int workTypeId, bool includeAllDisposed, bool ignoreWorkType, User user)
        {
            var returnModel = new AgencyMasqueradeViewModel { Agencies = new List<AgencyDTO>(), UserAgencyId = user.AgencyId };

            if(user.UserTypeId == (int)UserTypeEnum.SystemAdministrator)
            {
                var allAgenciesQuery = _context.Agencies.AsQueryable();
                if (!ignoreWorkType)
                {
                    allAgenciesQuery = allAgenciesQuery.Where(a => a.AgencyWorkTypes.Any(t => t.WorkTypeId == workTypeId));
                }

                List<Agency> agencies = new List<Agency>();
                if (includeAllDisposed)
                {
                    agencies = allAgenciesQuery.ToList();
                }
                else
                {
                    // The database filter runs first to cut the row count; after ToList,
                    // IsReportingEntity is evaluated in memory on the loaded agencies.
                    agencies = allAgenciesQuery
                            .Where(a => a.FirstReportId != null || a.LastReportId != null)
                            .ToList()
                            .Where(a => a.IsReportingEntity(reportId))
                            .ToList();
                }

                // Ordering by the bool puts false before true, so active agencies come first, each
                // group sorted by name.
                returnModel.Agencies = agencies.Select(a => new AgencyDTO() { AgencyId = a.AgencyId, AgencyName = a.AgencyName, Disposed = a.Disposed })
                .OrderBy(a => a.Disposed)
                .ThenBy(a => a.AgencyName)
                .ToList();
            }
            
            return returnModel;
        }
    }
}
