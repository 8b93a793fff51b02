/*
 * Links an attachment name and an OsDocumentId to one NewsAndNotes item through NewsAndNotesId.
 */
namespace COPOSWeb.Repository
{
	public partial class NewsAndNotesAttachment
	{

		public int Id { get; set; }

		public int OsDocumentId { get; set; }

		public int NewsAndNotesId { get; set; }

		public string Name { get; set; }

		public virtual NewsAndNotes NewsAndNotes { get; set; }
	}
}
