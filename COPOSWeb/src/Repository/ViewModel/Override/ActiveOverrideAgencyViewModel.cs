/*
 * Names an agency with an active override and flags whether it is a send-back.
 */
namespace COPOSWeb.Repository.ViewModel.Override
{
    public class ActiveOverrideAgencyViewModel
    {
        public string AgencyName { get; set; }
        public int AgencyId { get; set; }
        public bool IsSendBack { get; set; }
    }
}
