/*
 * Entity for a quality-control subject with text, guidance and an Active flag. It also has boolean
 * flags such as ProgramSpecialist, MelbenexAdmins and Supervisors, four of which are nullable.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository
{
    public class QC_SUBJECT
    {
        public QC_SUBJECT()
        {
            QcLogs = new HashSet<QcLog>();
        }

        public int Id { get; set; }
        public string Text { get; set; }
        public bool Active { get; set; }
        public string Guidance { get; set; }
        public bool ProgramSpecialist { get; set; }
        public bool HasPromotedRoles { get; set; }
        public bool? HasPromotedRolesAndAdminEmails { get; set; }
        public bool MelbenexAdmins { get; set; }
        public bool? WeatherizationAdmins { get; set; }
        public bool? Supervisors { get; set; }
        public bool? WeatherizationMonitors { get; set; }

        /// <summary>
        /// The explicit null matches the default for int?, so a subject without a work type leaves
        /// it null.
        /// </summary>
        public int? WorkTypeId { get; set; } = null;


        public virtual ICollection<QcLog> QcLogs { get; set; }
    }
}
