/*
 * Join row that marks one budget column as disabled for one budget item by holding both ids.
 */
namespace COPOSWeb.Repository;

public class WapBudgetItemDisabledColumn
{
    public int Id { get; set; }
    public int WapBudgetItemId { get; set; }
    public int WapBudgetColumnId { get; set; }

    public virtual WapBudgetItem WapBudgetItem { get; set; }
    public virtual WapBudgetColumn WapBudgetColumn { get; set; }
}
