/*
 * Groups help links under one help link type, with the type's name and its Torder position.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.DTO
{
    public class HelpLinkTypeDTO
    {
        public int HelpLinkTypeId { get; set; }
        public string? HelpLinkType { get; set; }
        public int? Torder { get; set; }
        public List<CoposHelpLinkDTO> CoposHelpLinkDTOs { get; set; }
    }
}
