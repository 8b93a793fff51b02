/*
 * Carries one help link: its text, destination, type id, position in Lorder, and Upload, Redirect
 * and Archived flags; nearly every field is nullable.
 */
using System;

namespace COPOSWeb.Repository.DTO
{
    public class CoposHelpLinkDTO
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
        /// <summary>
        /// DocumentId and Filename carry a linked document's id and name, both nullable.
        /// </summary>
        public int? DocumentId { get; set; }
        public string? Filename { get; set; }
    }
}
