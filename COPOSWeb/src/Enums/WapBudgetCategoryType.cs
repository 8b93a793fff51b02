/*
 * Classifies a WAP budget category as generic, direct services, or health and safety.
 */
namespace COPOSWeb.Enums
{
    public enum WapBudgetCategoryType
    {
        Generic = 1,
        DirectServices = 2,
        HealthAndSafety = 3,
    }
}
