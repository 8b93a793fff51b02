/*
 * Carries one monitoring letter's text for a report and agency, plus who last saved it and when;
 * all fields but ReportId are nullable.
 */
using System;

namespace COPOSWeb.Repository.DTO
{
    public class AgencyMonitoringLetterDTO
    {
        public int? Id { get; set; }
        public int ReportId { get; set; }
        public int? AgencyId { get; set; }
        public string? Text { get; set; }
        public int? LastSavedByUserId { get; set; }
        public DateTime? LastSaved { get; set; }
        public string? LastSavedBy { get; set; }
    }
}
