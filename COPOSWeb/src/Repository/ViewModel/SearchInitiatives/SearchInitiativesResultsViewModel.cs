/*
 * A search result set. It holds a list of initiative rows plus NumResults, a count kept as its own
 * property rather than derived from the list. Several row fields hold HTML strings rather than
 * plain text.
 */
namespace COPOSWeb.Repository.ViewModel.SearchInitiatives
{
    public class SearchInitiativesResultsViewModel
    {
        public List<SearchInitiativesResultViewModel> Results { get; set; }
        public int NumResults { get; set; }
    }

    public class SearchInitiativesResultViewModel
    {
        public int InitiativeId { get; set; }
        public string AgencyName { get; set;}
        public int AgencyId { get; set; }
        public string InitiativeNameHtml { get; set; }
        public string GoalHtml { get; set; }
        public string ProblemHtml { get; set; }
        public int StartingYear { get; set; }
        public string DomainsHtml { get; set; }
        public string PartnersHtml { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// Nullable, so a result can have no start date, while StartingYear always holds an int.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public string StrategiesHtml { get; set; }
    }
}
