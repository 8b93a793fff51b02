/*
 * One item under an Override, naming module, section and item with an optional quarter, and
 * keeping both the current value and the override value as strings.
 */
namespace COPOSWeb.Repository
{
    public class OverrideHistory
    {
        public int OverrideId { get; set; }
        public string ModuleName { get; set; }
        public string SectionName { get; set; }
        public string ItemName { get; set; }
        public int? Quarter { get; set; }
        public string CurrentValue { get; set; }
        public string OverrideValue { get; set; }
        public int Id { get; set; }
        public int? SendBackItemId { get; set; }
        public virtual Override Override { get; set; }
    }
}
