/*
 * Holds one questions and comments log entry: subject id and text, explanation, creation time and
 * creator name.
 */
using System;

namespace COPOSWeb.Repository.DTO;

public class QuestionsCommentsLogDTO
{
     public int Id { get; set; }
     public int? WorkTypeId { get; set; }
     public int SubjectId { get; set; }
     public string Subject { get; set; }
     public string Explanation { get; set; }
     public DateTime CreatedOn { get; set; }
     public string CreatedBy { get; set; }
}
