/*
 * Marks an agency's quarter one submission for a report, with a nullable UserId and Date for who
 * submitted it and when.
 */
using System;

namespace COPOSWeb.Repository
{
    public class Quarter1Submitted
    {
        public int AgencyId { get; set; }
        public int ReportId { get; set; }
        public int? UserId { get; set; }
        public DateTime? Date { get; set; }

        public virtual Agency Agency { get; set; }
        public virtual Report Report { get; set; }
        public virtual User User { get; set; }
    }
}
