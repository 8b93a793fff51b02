/*
 * Grades a validation problem as informational, needing a note, or fatal.
 */
namespace COPOSWeb.Enums
{
    public enum ValidationErrorSeverityLevel
    {
        Informational = 1,
        RequiresNote = 2,
        Fatal = 3,
    }
}
