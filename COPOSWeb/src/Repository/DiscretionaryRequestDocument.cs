/*
 * Joins one discretionary request to one document by their ids.
 */
namespace COPOSWeb.Repository;

public partial class DiscretionaryRequestDocument
{
    public int Id { get; set; }

    public int DiscretionaryRequestId { get; set; }

    public int DocumentId { get; set; }
}
