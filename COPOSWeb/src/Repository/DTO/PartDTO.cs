/*
 * Represents one report part: its text, link name and order, the OrgStandard flag and the previous
 * part id.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.DTO
{
    public class PartDTO
    {
        public int PartId { get; set; }
        public int? ReportId { get; set; }
        public string Ptext { get; set; }
        public string LinkName { get; set; }
        public int? LinkOrder { get; set; }
        public bool? OrgStandard { get; set; }
        public int? PreviousPartId { get; set; }
        /// <summary>
        /// The entity constructor copies only the scalar fields, so Sections stays null until a
        /// caller assigns it.
        /// </summary>
        public List<SectionDTO> Sections { get; set; }   
        
        public PartDTO()
        {
            
        }

        public PartDTO(Part part)
        {
            PartId = part.PartId;
            ReportId = part.ReportId;
            Ptext = part.Ptext;
            LinkName = part.LinkName;
            LinkOrder = part.LinkOrder;
            OrgStandard = part.OrgStandard;
            PreviousPartId = part.PreviousPartId;
        }
    }
}
