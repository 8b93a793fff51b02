/*
 * Ordered line within a budget category, with a type, the columns disabled for it and its stored
 * answers. Both collections start empty, so items can be added to them at once.
 */
namespace COPOSWeb.Repository;

public class WapBudgetItem
{
    public int Id { get; set; }
    public int WapBudgetCategoryId { get; set; }
    public string Name { get; set; }
    public int Order { get; set; }
    public int WapBudgetItemType { get; set; }

    public virtual WapBudgetCategory WapBudgetCategory { get; set; }
    public virtual ICollection<WapBudgetItemDisabledColumn> WapBudgetItemDisabledColumns { get; set; } = new List<WapBudgetItemDisabledColumn>();
    public virtual ICollection<WapBudgetAnswer> WapBudgetAnswers { get; set; } = new List<WapBudgetAnswer>();
}
