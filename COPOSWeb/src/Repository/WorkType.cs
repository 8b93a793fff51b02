/*
 * Named work type that owns its news-and-notes entries and transaction logs. The constructor
 * starts both as empty HashSets, so neither is null when the object is created.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository
{
    public class WorkType
    {
        public WorkType()
        {
            this.NewsAndNotes = new HashSet<NewsAndNotes>();
            WorkTypeTransactionLogs = new HashSet<TransactionLog>();
        }

        public int Id { get; set; }
        public string Name { get; set; }

        public virtual ICollection<NewsAndNotes> NewsAndNotes { get; set; }
        public virtual ICollection<TransactionLog> WorkTypeTransactionLogs { get; set; }
    }
}
