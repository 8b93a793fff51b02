/*
 * Request payload that pairs a standard id with an array of Months values.
 */
namespace COPOSWeb.Repository.DTO
{
    public class UpdateOsAlertTimeFrameDTO
    {
        public int[] Months { get; set; }
        public int StandardId { get; set; }

    }
}
