/*
 * Names the kinds of item a WAP budget shows: line items, an add button, sub-headers, and subtotal
 * and total rows.
 */
namespace COPOSWeb.Enums
{
    public enum WapBudgetItemType
    {
        LineItem = 1,
        AddOtherItemButton = 2,
        NoDataEntryLineItem = 3,
        CategorySubHeader = 4,
        SubTotal = 5,
        CategoryTotal = 6,
        BudgetTotal = 7,
        OtherLineItem = 8,
    }
}
