/*
 * One transaction log row: the standard id, transaction and value strings, the user's full name,
 * and a nullable date that can be left empty.
 */
using System;

namespace COPOSWeb.Repository.ViewModel.OsReport
{
    public class OsTransactionViewModel
    {
        public int StandardId { get; set; }
        public string Transaction { get; set; }
        public DateTime? Date { get; set; }
        public string UserFullName { get; set; }
        public string Value { get; set; }
    }
}
