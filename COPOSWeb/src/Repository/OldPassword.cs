/*
 * Keeps a user's previous password value with its salt and change date, all nullable.
 */
using System;

namespace COPOSWeb.Repository
{

	public partial class OldPassword
	{

		public int? UserId { get; set; }

		public string Password { get; set; }

		public DateTime? ChangeDate { get; set; }

		public string Salt { get; set; }

		public virtual User User { get; set; }
	}
}
