/*
 * Lookup of duration texts keyed by DurationId, with no navigation collections.
 */
namespace COPOSWeb.Repository
{
	public partial class M3InitiativeDuration
	{

		public int DurationId { get; set; }

		public string DurationText { get; set; }
	}
}
