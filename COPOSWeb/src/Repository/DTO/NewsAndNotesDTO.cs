/*
 * Carries one news and notes entry: header, content, optional start date, last-saved audit fields,
 * a disposed flag and an optional work type id and name. Its attachments list points each
 * attachment to a document by OsDocumentId.
 */
namespace COPOSWeb.Repository.DTO;

public class NewsAndNotesDTO
{
    public int Id { get; set; }
    public DateTime? StartDate { get; set; }
    public int LastSavedByUserId { get; set; }
    public DateTime LastSaved { get; set; }
    public string Header { get; set; }
    public string NewsAndNotesContent { get; set; }
    public bool Disposed { get; set; }
    public int? WorkTypeId { get; set; }
    public string WorkTypeName { get; set; }
    public List<NewsAndNotesAttachmentDTO> Attachments { get; set; }
}

public class NewsAndNotesAttachmentDTO
{
    public int Id { get; set; }
    public string Name { get; set; }
    public int OsDocumentId { get; set; }
}
