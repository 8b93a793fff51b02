/*
 * Administrator maintenance of the standards structure and of the documentation types each
 * standard asks for. Every public method first confirms that the login guid belongs to a system
 * administrator, either directly or through the view model it builds, and throws
 * UnauthorizedAccessException otherwise before reading or changing anything. Each change is saved
 * and answered with a view model rebuilt from the database. Standards are listed by their
 * category's CategoryOrder, then by StandardOrder. A documentation type can be deleted only while
 * no group and no agency answer refers to it. A standard's groups are replaced as a whole, with
 * group and type order taken from list position.
 */
using COPOSWeb.Enums;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.ViewModel.OrganizationalStandardsManagement;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository.Service.OrganizationalStandardsManagementService
{
    /// <summary>
    /// The administrators' side of the standards: goals, categories and standards, the
    /// documentation types, and the groups of documentation types each standard asks for.
    /// </summary>
    public class OrganizationalStandardsManagementService : IOrganizationalStandardsManagementService
    {
        private readonly COPOSWebContext _context;

        public OrganizationalStandardsManagementService(COPOSWebContext context)
        {
            _context = context;
        }

        public OrganizationalStandardsManagementViewModel GetOrganizationalStandardsManagementViewModel(Guid userLoginGuid)
        {
            // The returned user is not needed; the call is made for its exception.
            _GetSystemAdministrator(userLoginGuid);
            // Goals come in GoalOrder and categories in CategoryOrder, each category carrying its
            // GoalId. For standards, a missing NoDays reads as 0 and any AnnualReportStandard
            // above 0 reads as true.
            return new OrganizationalStandardsManagementViewModel
            {
                Goals = _context.OsGoals.OrderBy(g => g.GoalOrder).Select(g => new GoalDTO { GoalId = g.GoalId, GoalText = g.GoalText }).ToList(),
                Categories = _context.OsCategories.OrderBy(c => c.CategoryOrder)
                    .Select(c => new CategoryDTO { CategoryId = c.CategoryId, CategoryName = c.CategoryName, HelpText = c.HelpText, GoalId = c.GoalId }).ToList(),
                Standards = _context.OsStandards.Include(s => s.Category).OrderBy(s => s.Category.CategoryOrder).ThenBy(s => s.StandardOrder).Select(s => new StandardDTO
                {
                    StandardId = s.StandardId,
                    Text = s.Text,
                    Private = s.Private,
                    Required = s.Required,
                    NoDays = s.NoDays ?? 0,
                    Board = s.Board,
                    CategoryId = s.CategoryId,
                    ShortText = s.ShortText,
                    HelpText = s.HelpText,
                    AnnualReportStandard = s.AnnualReportStandard > 0
                }).ToList()
            };
        }

        /// <summary>
        /// Adds the standard (StandardId 0, placed last in its category) or changes it.
        /// </summary>
        public OrganizationalStandardsManagementViewModel SaveStandard(StandardDTO standard, Guid userLoginGuid)
        {
            // The check runs before the standard is read, so a non-administrator changes nothing.
            _GetSystemAdministrator(userLoginGuid);
            var entity = _context.OsStandards.SingleOrDefault(s => s.StandardId == standard.StandardId);
            if (entity == null)
            {
                // A new standard goes last in its category. With orders 1, 2 and 5 it gets 6. For
                // an empty category, the int? cast makes Max return null instead of throwing, so
                // the order becomes 0 + 1 = 1. An existing standard moved to another category
                // keeps its old StandardOrder.
                entity = new OsStandard { StandardOrder = (_context.OsStandards.Where(s => s.CategoryId == standard.CategoryId).Max(s => (int?)s.StandardOrder) ?? 0) + 1 };
                _context.OsStandards.Add(entity);
            }
            entity.Text = standard.Text ?? "";
            entity.Private = standard.Private;
            entity.Required = standard.Required;
            // Zero or negative days are stored as null, which the read side shows as 0 again.
            entity.NoDays = standard.NoDays > 0 ? standard.NoDays : null;
            entity.Board = standard.Board;
            entity.CategoryId = standard.CategoryId;
            entity.ShortText = standard.ShortText ?? "";
            entity.HelpText = standard.HelpText ?? "";
            // The flag is stored as 1 or null. Any earlier positive value is rewritten as 1 on
            // save.
            entity.AnnualReportStandard = standard.AnnualReportStandard ? 1 : null;
            _context.SaveChanges();
            return GetOrganizationalStandardsManagementViewModel(userLoginGuid);
        }

        public DocumentationTypeManagementViewModel GetDocumentationTypeManagementViewModel(Guid userLoginGuid)
        {
            _GetSystemAdministrator(userLoginGuid);
            // Ids used in group links or in agencies' answers, read once into memory so that each
            // type's CanBeDeleted is a list lookup. Union drops the duplicates.
            var usedTypeIds = _context.OsDocumentationTypeGroupDocumentationTypes.Select(t => t.DocumentationTypeId)
                .Union(_context.OsStandardDocumentationTypeAnswers.Select(a => a.DocumentationTypeId)).ToList();
            // Every group is loaded once with its type links, then split per standard in memory
            // instead of querying per standard.
            var groups = _context.OsDocumentationTypeGroups.Include(g => g.OsDocumentationTypeGroupDocumentationTypes).ToList();
            return new DocumentationTypeManagementViewModel
            {
                DocumentationTypes = _context.OsDocumentationTypes.OrderBy(t => t.TypeText).ToList()
                    .Select(t => new DocumentationTypeViewModel { Id = t.DocumentationTypeId, DocumentationTypeText = t.TypeText, CanBeDeleted = !usedTypeIds.Contains(t.DocumentationTypeId) }).ToList(),
                StandardDocumentationTypes = _context.OsStandards.Include(s => s.Category).OrderBy(s => s.Category.CategoryOrder).ThenBy(s => s.StandardOrder).ToList()
                    .Select(s =>
                    {
                        // This standard's groups in GroupOrder; for a standard with none the list
                        // is empty.
                        var own = groups.Where(g => g.StandardId == s.StandardId).OrderBy(g => g.GroupOrder).ToList();
                        // The standard-level ValidationType is read from the first group, because
                        // the save writes the same value onto every group. A standard with no
                        // groups gets AllGroupsTrue. Types inside a group come in
                        // DocumentationTypeOrder.
                        return new StandardDocumentationTypesViewModel
                        {
                            StandardId = s.StandardId,
                            StandardText = $"{s.ShortText} {s.Text}",
                            ValidationType = own.Select(g => g.DocumentationGroupValidationType).FirstOrDefault((int)DocumentationGroupValidationType.AllGroupsTrue),
                            Groups = own.Select(g => new StandardDocumentationTypeGroupViewModel
                            {
                                Id = g.DocumentationTypeGroupId,
                                ValidationType = g.DocumentationValidationType,
                                Text = g.GroupText,
                                DocumentationTypeIds = g.OsDocumentationTypeGroupDocumentationTypes.OrderBy(t => t.DocumentationTypeOrder).Select(t => t.DocumentationTypeId).ToList()
                            }).ToList()
                        };
                    }).ToList()
            };
        }

        /// <summary>
        /// Changes the type's text; Id 0 adds a new type.
        /// </summary>
        public DocumentationTypeManagementViewModel UpdateDocumentationType(UpdateDocumentationTypeDTO updateDocumentationType, Guid userLoginGuid)
        {
            _GetSystemAdministrator(userLoginGuid);
            // Id 0, or any id with no row, adds a new type. A null text is stored as an empty
            // string.
            var type = _context.OsDocumentationTypes.SingleOrDefault(t => t.DocumentationTypeId == updateDocumentationType.Id);
            if (type == null)
                _context.OsDocumentationTypes.Add(type = new OsDocumentationType());
            type.TypeText = updateDocumentationType.Text ?? "";
            _context.SaveChanges();
            return GetDocumentationTypeManagementViewModel(userLoginGuid);
        }

        /// <summary>
        /// A type still in a group or answered by an agency stays.
        /// </summary>
        public DocumentationTypeManagementViewModel DeleteDocumentationType(int id, Guid userLoginGuid)
        {
            // Building the model does both the administrator check and the in-use test. An unknown
            // or still-used id returns the model unchanged, without an error.
            var model = GetDocumentationTypeManagementViewModel(userLoginGuid);
            if (model.DocumentationTypes.Any(t => t.Id == id && t.CanBeDeleted))
            {
                _context.OsDocumentationTypes.Remove(_context.OsDocumentationTypes.Single(t => t.DocumentationTypeId == id));
                _context.SaveChanges();
                // Rebuilt so the returned list no longer holds the removed type.
                model = GetDocumentationTypeManagementViewModel(userLoginGuid);
            }
            return model;
        }

        /// <summary>
        /// Makes the standard's groups of documentation types those given: groups with Id 0 are
        /// added, the others changed, and groups left out deleted.
        /// </summary>
        public DocumentationTypeManagementViewModel SaveStandardDocumentationTypes(StandardDocumentationTypesViewModel standard, Guid userLoginGuid)
        {
            _GetSystemAdministrator(userLoginGuid);
            // Only this standard's groups, with their type links, which the loop below edits in
            // place.
            var groups = _context.OsDocumentationTypeGroups.Include(g => g.OsDocumentationTypeGroupDocumentationTypes).Where(g => g.StandardId == standard.StandardId).ToList();
            var given = standard.Groups ?? new List<StandardDocumentationTypeGroupViewModel>();
            // Existing groups whose id is not in the given list are removed. New groups come with
            // Id 0, so they match no existing group and don't keep one alive.
            _context.OsDocumentationTypeGroups.RemoveRange(groups.Where(g => given.All(x => x.Id != g.DocumentationTypeGroupId)));
            // Group order follows the position in the given list, starting at 1. Sending groups A,
            // B, C stores orders 1, 2, 3.
            int order = 1;
            foreach (var group in given)
            {
                // Looked up only among this standard's groups, so Id 0, or the id of another
                // standard's group, adds a new group here.
                var entity = groups.SingleOrDefault(g => g.DocumentationTypeGroupId == group.Id);
                if (entity == null)
                    _context.OsDocumentationTypeGroups.Add(entity = new OsDocumentationTypeGroup { StandardId = standard.StandardId });
                entity.GroupText = group.Text ?? "";
                entity.GroupOrder = order++;
                entity.DocumentationValidationType = group.ValidationType;
                // The standard-level validation type is copied onto every group, which is why the
                // read side can take it from the first group.
                entity.DocumentationGroupValidationType = standard.ValidationType;
                // Distinct keeps the first occurrence of each id. A null list becomes empty, which
                // removes all of the group's types. For [4, 2, 4] the list becomes [4, 2].
                var typeIds = (group.DocumentationTypeIds ?? new List<int>()).Distinct().ToList();
                _context.OsDocumentationTypeGroupDocumentationTypes.RemoveRange(entity.OsDocumentationTypeGroupDocumentationTypes.Where(t => !typeIds.Contains(t.DocumentationTypeId)));
                foreach (int typeId in typeIds)
                {
                    var type = entity.OsDocumentationTypeGroupDocumentationTypes.SingleOrDefault(t => t.DocumentationTypeId == typeId);
                    if (type == null)
                        entity.OsDocumentationTypeGroupDocumentationTypes.Add(type = new OsDocumentationTypeGroupDocumentationType { DocumentationTypeId = typeId });
                    // The order is the position in the de-duplicated list. For [4, 2], type 4 gets
                    // 1 and type 2 gets 2, whether the link is new or existing.
                    type.DocumentationTypeOrder = typeIds.IndexOf(typeId) + 1;
                }
            }
            _context.SaveChanges();
            return GetDocumentationTypeManagementViewModel(userLoginGuid);
        }

        private User _GetSystemAdministrator(Guid userLoginGuid)
        {
            var user = new User(_context).GetUserFromLoginGuid(userLoginGuid);
            // A login guid with no user counts the same as a user who is not an administrator.
            if (user == null || !user.IsUserType(UserTypeEnum.SystemAdministrator))
                throw new UnauthorizedAccessException("Only an administrator manages the standards.");
            return user;
        }
    }
}
