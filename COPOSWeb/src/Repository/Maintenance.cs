/*
 * Holds a maintenance message with an active flag and an optional start and end date window.
 */
using System;

namespace COPOSWeb.Repository
{

	public partial class Maintenance
	{

		public int Id { get; set; }

		public bool? Active { get; set; }

		public DateTime? StartDate { get; set; }

		public DateTime? EndDate { get; set; }

		public string Message { get; set; }
	}
}
