namespace COPOSWeb.Repository.DTO;

/// <summary>
/// One additional-funding answer of a WAP budget, identified by its field's IdentifierString.
/// </summary>
public class AdditionalFundingAnswerDTO
{
    public int Id { get; set; }
    public string IdentifierString { get; set; }
    public int? AnswerTypeInt { get; set; }
    public string AnswerTypeString { get; set; }
}
