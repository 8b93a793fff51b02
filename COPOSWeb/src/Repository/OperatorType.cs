/*
 * Lookup of operator types named by Type, shared by AutoComplete and Validator rows. The
 * constructor starts both collections empty.
 */
using System;
using System.Collections.Generic;

namespace COPOSWeb.Repository
{

	public partial class OperatorType
	{

		public OperatorType()
		{
			AutoCompletes = new HashSet<AutoComplete>();
			Validators = new HashSet<Validator>();
		}

		public int OperatorTypeId { get; set; }

		public string Type { get; set; }

		public virtual ICollection<AutoComplete> AutoCompletes { get; set; }

		public virtual ICollection<Validator> Validators { get; set; }
	}
}
