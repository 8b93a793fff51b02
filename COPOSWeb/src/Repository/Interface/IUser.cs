/*
 * Reads a single user by id, or every user, as DTOs.
 */
using COPOSWeb.Repository.DTO;

namespace COPOSWeb.Repository.Interface;

public interface IUser
{
    UserDTO GetUser(int userId);

    List<UserDTO> GetUserList();
}
