/*
 * Maps an OsCategory entity to a transfer object and adds CategoryNameWithoutPrefix, which is
 * derived from the category name.
 */
namespace COPOSWeb.Repository.DTO;

public class OsCategoryDTO
{
    public int CategoryId { get; set; }
    public string CategoryName { get; set; }
    public string CategoryNameWithoutPrefix { get; set; }
    public int CategoryOrder { get; set; }
    public int GoalId { get; set; }
    public string HelpText { get; set; }

    public OsCategoryDTO()
    {

    }

    public OsCategoryDTO(OsCategory osCategory)
    {
        CategoryId = osCategory.CategoryId;
        CategoryName = osCategory.CategoryName;
        CategoryNameWithoutPrefix = osCategory.CategoryName;
        // Keeps only the text between the first and second colon, with leading spaces trimmed.
        // "1.2: Board" gives "Board", and "A: B: C" gives "B". A name with no colon stays
        // unchanged.
        if (CategoryNameWithoutPrefix.Contains(":")) CategoryNameWithoutPrefix = CategoryNameWithoutPrefix.Split(":")[1].TrimStart(" ".ToCharArray());
        CategoryOrder = osCategory.CategoryOrder;
        GoalId = osCategory.GoalId;
        HelpText = osCategory.HelpText;
    }
}
