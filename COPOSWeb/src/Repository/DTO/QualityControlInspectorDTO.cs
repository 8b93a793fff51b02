/*
 * Holds a quality control inspector for an agency: names, QciNo, certification and end dates,
 * email, notes and a disposed flag, plus agency names.
 */
using System;

namespace COPOSWeb.Repository.DTO
{
    public class QualityControlInspectorDTO
    {
        public int Id { get; set; }
        public int AgencyId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string QciNo { get; set; }
        public DateTime? CertDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string Email { get; set; }
        public string Notes { get; set; }
        public bool Disposed { get; set; }

        public string AgencyShortName { get; set; }
        public string AgencyName { get; set; }
        /// <summary>
        /// EndDateOutOfRange and EndDatePassed are plain settable flags; nothing in this class
        /// computes them from EndDate.
        /// </summary>
        public bool EndDateOutOfRange { get; set; }
        public bool EndDatePassed { get; set; }
    }
}
