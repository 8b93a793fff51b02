/*
 * Holds one QC log entry: its subject id, explanation, creation and resolution audit fields with
 * user names, the subject record and its notes.
 */
using System;
using System.Collections.Generic;

namespace COPOSWeb.Repository.DTO;

public class QC_LogDTO
{
    public int Id { get; set; }
    public int SubjectId { get; set; }
    public string Explanation { get; set; }
    public DateTime CreatedOn { get; set; }
    public int CreatedById { get; set; }
    public bool Resolved { get; set; }
    /// <summary>
    /// ResolvedById and ResolvedOn are nullable, so they can stay empty while Resolved is false.
    /// </summary>
    public int? ResolvedById { get; set; }
    public DateTime? ResolvedOn { get; set; }
    public string UserCreatedBy { get; set; }
    public string UserResolvedBy { get; set; }
    public QC_SUBJECTDTO QC_SUBJECTDTOs { get; set; }
    public List<QC_NoteDTO> QC_NoteDTOs { get; set; }
}
