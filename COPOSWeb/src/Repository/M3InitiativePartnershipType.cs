/*
 * Lookup of partnership type texts keyed by PartnershipTypeId.
 */
namespace COPOSWeb.Repository
{
	public partial class M3InitiativePartnershipType
	{

		public int PartnershipTypeId { get; set; }

		public string PartnershipTypeText { get; set; }
	}
}
