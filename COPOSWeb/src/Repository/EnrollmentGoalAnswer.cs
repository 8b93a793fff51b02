/*
 * Records an agency's target and enrollment numbers for one question, with optional other text and
 * the optional time and user id of the entry.
 */
using System;

namespace COPOSWeb.Repository;

public partial class EnrollmentGoalAnswer
{
    public int Id { get; set; }

    public int AgencyId { get; set; }

    public int QuestionId { get; set; }

    public int TargetAnswer { get; set; }

    public int EnrollmentAnswer { get; set; }

    public string OtherText { get; set; }

    public DateTime? TimeStamp { get; set; }

    public int? UserId { get; set; }
}
