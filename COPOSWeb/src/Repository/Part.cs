/*
 * Entity for a part of a report, holding its text, link name and order, with sections and user
 * permissions beneath it.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository
{
    public class Part
    {
        public Part()
        {
            InversePreviousPart = new HashSet<Part>();
            Sections = new HashSet<Section>();
            UserPermissions = new HashSet<UserPermission>();
        }

        public int PartId { get; set; }
        public int? ReportId { get; set; }
        public string Ptext { get; set; }
        public string LinkName { get; set; }
        public int? LinkOrder { get; set; }
        public bool? OrgStandard { get; set; }
        /// <summary>
        /// PreviousPartId chains parts: PreviousPart is the one before, and InversePreviousPart
        /// holds the parts that name this one as previous.
        /// </summary>
        public int? PreviousPartId { get; set; }

        public virtual Part PreviousPart { get; set; }
        public virtual Report Report { get; set; }
        public virtual ICollection<Part> InversePreviousPart { get; set; }
        public virtual ICollection<Section> Sections { get; set; }
        public virtual ICollection<UserPermission> UserPermissions { get; set; }

    }
}
