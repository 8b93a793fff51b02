/*
 * Lookup of initiative status texts keyed by StatusId.
 */
namespace COPOSWeb.Repository
{
	public partial class M3InitiativeStatus
	{

		public int StatusId { get; set; }

		public string StatusText { get; set; }
	}
}
