/*
 * Names the record to move by Id; Up gives the direction.
 */
namespace COPOSWeb.Repository.DTO;

public class MoveRecordDTO
{
    public int Id { get; set; }
    public bool Up { get; set; }
}
