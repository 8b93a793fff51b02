/*
 * Record of one transaction: the user and the performing user, the agency, the date, notes, the
 * transaction type and the work type name.
 */
using System;

namespace COPOSWeb.Repository.DTO
{
    public class TransactionDTO
    {
        public string? Username { get; set; }
        public string? PerformedByUsername { get; set; }
        public string? AgencyName { get; set; }
        public DateTime Date { get; set; }
        public string? Notes { get; set; }
        public string? TransactionType { get; set; }
        public string? WorkTypeName { get; set; }
    }
}
