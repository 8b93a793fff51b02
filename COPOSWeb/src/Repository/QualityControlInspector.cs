/*
 * Record of an inspector belonging to an agency, with first and last name, QciNo, optional
 * CertDate and EndDate, email, notes and a Disposed flag.
 */
using System;

namespace COPOSWeb.Repository
{
    public class QualityControlInspector
    {
        public int Id { get; set; }
        public int AgencyId { get; set; }

        public virtual Agency Agency { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string QciNo { get; set; }

        public DateTime? CertDate { get; set; }

        public DateTime? EndDate { get; set; }

        public string Email { get; set; }

        public string Notes { get; set; }

        public bool Disposed { get; set; }
    }
}
