/*
 * Entity for a goal that groups categories; each OsCategory points back to it through GoalId.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository
{
    public class OsGoal
    {
        public OsGoal()
        {
            OsCategories = new HashSet<OsCategory>();
        }

        public int GoalId { get; set; }
        public string GoalText { get; set; }
        public int GoalOrder { get; set; }

        public virtual ICollection<OsCategory> OsCategories { get; set; }

    }
}
