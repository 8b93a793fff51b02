/*
 * Pairs an annual report question id with a Cares question id.
 */
namespace COPOSWeb.Repository;

public class CaresQuestionMap
{
    public int Id { get; set; }

    public int AnnualReportQuestionId { get; set; }

    public int CaresQuestionId { get; set; }
}
