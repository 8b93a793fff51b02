/*
 * Holds one operator record (its id and operator text) with the groups, overview rules and two
 * sets of validation warnings that refer to it.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository;

public class ArithmeticOperator
{
    /// <summary>
    /// Every collection starts as an empty HashSet, so callers can add to it or enumerate it
    /// without a null check.
    /// </summary>
    public ArithmeticOperator()
    {
        Groups = new HashSet<Group>();
        OverviewRules = new HashSet<OverviewRule>();
        ValidationWarningOperator1Navigations = new HashSet<ValidationWarning>();
        ValidationWarningOperator2Navigations = new HashSet<ValidationWarning>();
    }

    public int ArithmeticId { get; set; }

    public string Operator { get; set; } = null!;

    public virtual ICollection<Group> Groups { get; set; }

    public virtual ICollection<OverviewRule> OverviewRules { get; set; }

    public virtual ICollection<ValidationWarning> ValidationWarningOperator1Navigations { get; set; }

    public virtual ICollection<ValidationWarning> ValidationWarningOperator2Navigations { get; set; }
}
