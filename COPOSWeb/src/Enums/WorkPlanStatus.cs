/*
 * Names the five work plan states, with explicit numbers and InProgress at 5.
 */
namespace COPOSWeb.Enums
{
    public enum WorkPlanStatus
    {
        NotStarted = 1,
        Submitted = 2,
        SentBack = 3,
        Processed = 4,
        InProgress = 5,
    }
}
