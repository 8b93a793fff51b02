namespace COPOSWeb.Repository.DTO;

/// <summary>
/// A county an agency serves for a work type.
/// </summary>
public class AgencyCountyDTO
{
    public int CountyId { get; set; }
    public string CountyName { get; set; }
    public int? WorkTypeId { get; set; }

    public AgencyCountyDTO() { }

    public AgencyCountyDTO(AgencyCounty agencyCounty)
    {
        CountyId = agencyCounty.CountyId;
        CountyName = agencyCounty.County?.CountyName;
        WorkTypeId = agencyCounty.WorkTypeId;
    }
}
