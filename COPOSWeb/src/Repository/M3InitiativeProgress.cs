/*
 * Lookup of progress texts keyed by ProgressId, with no back-references.
 */
namespace COPOSWeb.Repository
{
	public partial class M3InitiativeProgress
	{

		public int ProgressId { get; set; }

		public string ProgressText { get; set; }
	}
}
