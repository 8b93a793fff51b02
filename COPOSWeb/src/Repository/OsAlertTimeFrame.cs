/*
 * Sets a month count, held in NumMonths, for each agency and standard.
 */
namespace COPOSWeb.Repository
{
	public partial class OsAlertTimeFrame
	{

		public int Id { get; set; }

		public int AgencyId { get; set; }

		public int StandardId { get; set; }

		public int NumMonths { get; set; }
	}
}
