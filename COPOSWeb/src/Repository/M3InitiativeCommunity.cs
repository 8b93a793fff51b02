/*
 * Lookup of community names keyed by CommunityId, with an integer Other column.
 */
namespace COPOSWeb.Repository
{
	public partial class M3InitiativeCommunity
	{

		public int CommunityId { get; set; }

		public string CommunityName { get; set; }

		public int Other { get; set; }
	}
}
