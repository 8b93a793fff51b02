/*
 * Records an agency's answer on one standard: nullable met-status and documentation flags, a
 * compliance date, approval initials and a required Approved bool.
 */
using System;

namespace COPOSWeb.Repository
{

	public partial class OsAnswer
	{

		public int AgencyId { get; set; }

		public int StandardId { get; set; }

		public bool? MetStatus { get; set; }

		public DateTime? DateOfCompliance { get; set; }

		public string ApprovalInitials { get; set; }

		public bool Approved { get; set; }

		public bool? HasDocumentation { get; set; }

		public virtual Agency Agency { get; set; }

		public virtual OsStandard Standard { get; set; }
	}
}
