/*
 * Lists, saves, disposes and restores an agency's subcontractors for one work type, with their
 * funding source links and Hic entries. A user who is not a system administrator can only view or
 * change rows of their own agency. The view enforces this through the agency it resolves, and the
 * changes do so through _GetSubContractor. New rows always get the caller's own agency. Saving
 * replaces both kinds of link wholesale, while disposing and restoring only flip the Disposed
 * flag.
 */
using COPOSWeb.Enums;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.SubContractorManagement;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository.Service.SubContractorManagementService;

public class SubContractorManagementService(COPOSWebContext context) : ISubContractorManagementService
{
    private readonly COPOSWebContext _context = context;

    public SubContractorManagementViewModel GetSubContractorManagementViewModel(int? agencyId, int workTypeId, User user)
    {
        // Null or 0 means the caller's own agency. For example, a local user asking for agency 0
        // sees their own list, while asking for another agency's id throws.
        if (agencyId == null || agencyId == 0) agencyId = user.AgencyId;
        if (!user.IsUserType(UserTypeEnum.SystemAdministrator) && agencyId != user.AgencyId) throw new Exception("Invalid Permissions");

        // Both link collections are loaded with the rows, because the DTO mapping below reads them
        // after the query has run.
        var subContractors = _context.AgencySubContractors
            .Where(s => s.AgencyId == agencyId && s.WorkTypeId == workTypeId)
            .Include(s => s.AgencySubContractorFundingSources)
            .Include(s => s.AgencySubContractorHics)
            .OrderBy(s => s.Name)
            .ToList();

        // Null columns fall back: a missing work type shows the requested one, and a missing
        // MinorityOwned shows false.
        return new SubContractorManagementViewModel
        {
            SubContractors = subContractors.Select(s => new SubContractorDTO
            {
                Id = s.Id,
                WorkTypeId = s.WorkTypeId ?? workTypeId,
                Name = s.Name,
                ServicesProvided = s.ServicesProvided,
                MinorityOwned = s.MinorityOwned ?? false,
                Email = s.Email,
                Disposed = s.Disposed,
                FundingSourceIds = s.AgencySubContractorFundingSources.Select(f => f.FundingSourceId).ToList(),
                Hics = s.AgencySubContractorHics.OrderBy(h => h.Id).Select(h => new HicDTO { HicNumber = h.HicNumber, HicExpiration = h.HicExpiration }).ToList()
            }).ToList(),
            FundingSources = _context.FundingSources
                .Where(f => f.WorkTypeId == workTypeId && f.ForSubContractors == true)
                .OrderBy(f => f.Name)
                .ToList()
                .Select(f => new FundingSourceDTO(f))
                .ToList()
        };
    }

    private AgencySubContractor _GetSubContractor(int subContractorId, User user)
    {
        // Single throws when no subcontractor has the id, before the permission check is reached.
        var subContractor = _context.AgencySubContractors.Single(s => s.Id == subContractorId);
        if (!user.IsUserType(UserTypeEnum.SystemAdministrator) && subContractor.AgencyId != user.AgencyId) throw new Exception("Invalid Permissions");
        return subContractor;
    }

    public void SaveSubContractor(SubContractorDTO subContractor, int workTypeId, User user)
    {
        AgencySubContractor agencySubContractor;
        // Id 0 marks a new subcontractor. It is created in the caller's own agency under the given
        // work type and starts not disposed.
        if (subContractor.Id == 0)
        {
            agencySubContractor = new AgencySubContractor { AgencyId = user.AgencyId, WorkTypeId = workTypeId, Disposed = false };
            _context.AgencySubContractors.Add(agencySubContractor);
        }
        else
        {
            agencySubContractor = _GetSubContractor(subContractor.Id, user);
            // For an existing row the stored funding source and Hic rows are deleted and rebuilt
            // from the DTO. The work type and Disposed flag keep their stored values.
            _context.AgencySubContractorFundingSources.RemoveRange(_context.AgencySubContractorFundingSources.Where(f => f.SubContractorId == subContractor.Id));
            _context.AgencySubContractorHics.RemoveRange(_context.AgencySubContractorHics.Where(h => h.SubContractorId == subContractor.Id));
        }

        agencySubContractor.Name = subContractor.Name;
        agencySubContractor.ServicesProvided = subContractor.ServicesProvided;
        agencySubContractor.MinorityOwned = subContractor.MinorityOwned;
        agencySubContractor.Email = subContractor.Email;
        // Null lists become empty, so a DTO without them clears every link. The deletions, new
        // links and field changes are all written by the single SaveChanges below.
        agencySubContractor.AgencySubContractorFundingSources = (subContractor.FundingSourceIds ?? new List<int>())
            .Select(id => new AgencySubContractorFundingSource { FundingSourceId = id }).ToList();
        agencySubContractor.AgencySubContractorHics = (subContractor.Hics ?? new List<HicDTO>())
            .Select(h => new AgencySubContractorHic { HicNumber = h.HicNumber, HicExpiration = h.HicExpiration }).ToList();
        _context.SaveChanges();
    }

    public void DisposeSubContractor(int subContractorId, User user)
    {
        // A soft delete: the row and its links stay, and RestoreSubContractor clears the flag
        // again.
        _GetSubContractor(subContractorId, user).Disposed = true;
        _context.SaveChanges();
    }

    public void RestoreSubContractor(int subContractorId, User user)
    {
        _GetSubContractor(subContractorId, user).Disposed = false;
        _context.SaveChanges();
    }
}
