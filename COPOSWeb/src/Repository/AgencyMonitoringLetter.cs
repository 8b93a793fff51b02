/*
 * Stores one monitoring letter's text per report and agency, with the id of the user who last
 * saved it and when.
 */
using System;

#nullable disable

namespace COPOSWeb.Repository
{
    public class AgencyMonitoringLetter
    {
        public int Id { get; set; }
        public int ReportId { get; set; }
        public int AgencyId { get; set; }
        public string Text { get; set; }
        public int LastSavedByUserId { get; set; }
        public DateTime LastSaved { get; set; }
    }
}
