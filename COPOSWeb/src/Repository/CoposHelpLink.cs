/*
 * Describes one help link: its text, destination, upload and redirect flags, creation and
 * modification dates, order and archived flag, with optional links to its type and a stored
 * document. Every field except the id is nullable.
 */
using System;

namespace COPOSWeb.Repository;

public class CoposHelpLink
{
    public int HelpLinkId { get; set; }

    public int? HelpLinkType { get; set; }

    public string? HelpLinkText { get; set; }

    public string? Destination { get; set; }

    public bool? Upload { get; set; }

    public bool? Redirect { get; set; }

    public DateTime? DateCreated { get; set; }

    public DateTime? LastModified { get; set; }

    public int? Lorder { get; set; }

    public bool? Archived { get; set; }

    public int? DocumentId { get; set; }

    public virtual CoposHelpLinkType? HelpLinkTypeNavigation { get; set; }

    public virtual OsDocument? Document { get; set; }
}
