/*
 * Manages help link types and help links for a work type: listing, reordering with a bool up flag,
 * saving and deleting each. Only SaveHelpLink takes file bytes and a file name, and it returns an
 * UploadAdminDocumentResponse.
 */
using COPOSWeb.Repository.ApiResponseModels;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel.HelpManagement;
using System.Collections.Generic;

namespace COPOSWeb.Repository.Interface
{
    public interface IHelpLinks
    {
        List<HelpLinkTypeDTO> GetHelpLinkList(int workTypeId);
        HelpManagementViewModel GetHelpManagementViewModel(int workTypeId);
        void MoveHelpLinkType(int helpLinkTypeId, bool up);
        void MoveHelpLink(int helpLinkId, bool up);
        void SaveHelpLinkType(HelpLinkTypeDTO helpLinkType, int workTypeId);
        UploadAdminDocumentResponse SaveHelpLink(CoposHelpLinkDTO helpLink, byte[] fileBytes, string fileName, User user);
        void DeleteHelpLinkType(int helpLinkTypeId);
        void DeleteHelpLink(int helpLinkId);
    }
}
