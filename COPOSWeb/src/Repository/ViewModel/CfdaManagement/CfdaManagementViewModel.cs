/*
 * Carries the CFDA management screen's data: a list of entries, each with an id, number, name and
 * inactive flag.
 */
namespace COPOSWeb.Repository.ViewModel.CfdaManagement
{
    public class CfdaManagementViewModel
    {
        public List<CfdaViewModel> Cfdas { get; set; }
    }

    public class CfdaViewModel
    {
        public int Id { get; set; }
        public string CfdaNumber { get; set; }
        public string CfdaName { get; set; }
        public bool Inactive { get; set; }
    }
}
