/*
 * One domain row of the report integrity view: a name, an amount, a form level, a note, and status
 * and total int pairs for other expenditures, people, services and outcomes. Statuses are plain
 * ints whose meaning is set by the code that fills them.
 */
namespace COPOSWeb.Repository.ViewModel.ReportIntegrity
{
    public class DomainViewModel
    {
        public string Name { get; set; }
        public int Amount { get; set; }
        public int AmountStatus { get; set; }
        public int FormLevel { get; set; }
        public int OtherExpendituresStatus { get; set; }
        public int OtherExpendituresTotal { get; set; }
        public int PeopleStatus { get; set; }
        public int PeopleTotal { get; set; }
        public int ServicesStatus { get; set; }
        public int ServicesTotal { get; set; }
        public int OutcomesStatus { get; set; }
        public int OutcomesTotal { get; set; }
        public string Note { get; set; }
    }
}
