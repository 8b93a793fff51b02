namespace COPOSWeb.Repository;

/// <summary>
/// Lookup of heading kinds (HeadingTypeEnum).
/// </summary>
public partial class HeadingType
{
    public int HeadingTypeId { get; set; }

    public string? HeadingTypeName { get; set; }
}
