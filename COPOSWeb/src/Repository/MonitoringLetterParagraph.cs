/*
 * One titled paragraph of text, with an integer Order for sequencing.
 */
namespace COPOSWeb.Repository
{
	public partial class MonitoringLetterParagraph
	{

		public int Id { get; set; }

		public string Title { get; set; }

		public int Order { get; set; }

		public string Text { get; set; }
	}
}
