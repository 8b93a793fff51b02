/*
 * Holds one monitoring paragraph: id, title, text, a numeric Order and a separate OrderText
 * string.
 */
namespace COPOSWeb.Repository.DTO;

public class MonitoringParagraphDTO
{
    public int Id { get; set; }
    public string Title { get; set; }
    public int Order { get; set; }
    public string Text { get; set; }
    public string OrderText { get; set; }
}
