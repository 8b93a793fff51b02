/*
 * Names the four WAP budget column kinds, numbered 1 to 4; 0 matches none.
 */
namespace COPOSWeb.Enums
{
    public enum WapBudgetColumnType
    {
        DataEntry = 1,
        Total = 2,
        DoeProgramPercentage = 3,
        AdditionalFundingAmountChanged = 4,
    }
}
