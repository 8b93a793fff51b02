/*
 * Pairs a county id with its name; the name is not nullable.
 */
namespace COPOSWeb.Repository.DTO
{
    public class CountyDTO
    {
        public int CountyId { get; set; }
        public string CountyName { get; set; }
    }
}
