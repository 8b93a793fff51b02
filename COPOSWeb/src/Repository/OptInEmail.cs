/*
 * Defines an email users can opt into, with help text. No constructor fills UserOptInEmails, so it
 * starts null.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository
{
	public partial class OptInEmail
	{

		public int Id { get; set; }

		public string Name { get; set; }

		public string HelpText { get; set; }

		public virtual ICollection<UserOptInEmail> UserOptInEmails { get; set; }
	}
}
