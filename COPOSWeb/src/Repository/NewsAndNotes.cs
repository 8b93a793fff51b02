/*
 * Stores a news item with a header, content, an optional start date and work type, and who last
 * saved it and when. No constructor here fills NewsAndNotesAttachments, so that collection is null
 * on a new instance until it is set or loaded.
 */
using System;
using System.Collections.Generic;

namespace COPOSWeb.Repository
{

	public partial class NewsAndNotes
	{

		public int Id { get; set; }

		public DateTime? StartDate { get; set; }

		public int LastSavedByUserId { get; set; }

		public DateTime LastSaved { get; set; }

		public string Header { get; set; }

		public string NewsAndNotesContent { get; set; }

		public bool Disposed { get; set; }

		public int? WorkTypeId { get; set; }

		public virtual User LastSavedByUser { get; set; }

		public virtual WorkType WorkType { get; set; }

		public virtual ICollection<NewsAndNotesAttachment> NewsAndNotesAttachments { get; set; }
	}
}
